/*
 * Saves the challenge level collection to an XML file under the project's Resources folder, writes
 * an encrypted Base64 copy of that file, and loads the collection from an XML TextAsset. Encrypt
 * and Decrypt use the same Rijndael settings and key, so text from Encrypt round-trips through
 * Decrypt.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class XmlLevelStorage : MonoBehaviour {

	public TextAsset serializedLevelsDB;

	// Use this for initialization
	public XmlLevelStorage() {

	}
	
	public void SerializeToXML(ChallengeLevelCollection storedData) {
		XmlSerializer serializer = new XmlSerializer(typeof(ChallengeLevelCollection));
		TextWriter writer = new StreamWriter(Application.dataPath + "/Resources/ChallengeMode/SerializedLevelsDB.xml");
		serializer.Serialize(writer, storedData);
		writer.Close();
	}

	public void EncryptLevelFile() {
		// OpenOrCreate means a missing XML file is created empty, and its empty text is then
		// encrypted.
		FileStream source = new FileStream(Application.dataPath + "/Resources/ChallengeMode/SerializedLevelsDB.xml", FileMode.OpenOrCreate);
		TextReader srcReader = new StreamReader(source);
		string encStr = Encrypt(srcReader.ReadToEnd());
		srcReader.Close();

		TextWriter newLevelFile = new StreamWriter(Application.dataPath + "/Resources/ChallengeMode/SerializedLevelsDB.dat");
		newLevelFile.Write(encStr);
		newLevelFile.Close();
	}

	public ChallengeLevelCollection DeserializeXML() {

		try {
			XmlSerializer serializer = new XmlSerializer(typeof(ChallengeLevelCollection));
			// Reads the assigned TextAsset as plain XML. It is not run through Decrypt.
			StringReader reader = new StringReader(serializedLevelsDB.text);
			ChallengeLevelCollection result = serializer.Deserialize(reader) as ChallengeLevelCollection;
			reader.Close();
			return result;
		} catch (Exception e){
			Debug.LogError("Couldn't load levels. Error: "+e);
			// Any load or parse error is logged and turned into a null return, so callers must
			// handle null.
			return null;
		}
	}

	private static string Encrypt(string toEncrypt) {
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("YOUR_32_BYTE_ENCRYPTION_KEY_HERE");
		byte[] encryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
		
		RijndaelManaged rDel = new RijndaelManaged ();
		rDel.Key = keyArray;
		// ECB with PKCS7 pads to whole 16-byte blocks, e.g. 20 bytes of text become 32 encrypted
		// bytes and 44 Base64 characters.
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(encryptArray, 0, encryptArray.Length);
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	public string Decrypt(string toDecrypt) {
		// Key and cipher settings must match Encrypt exactly. Invalid Base64 input makes
		// FromBase64String throw.
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("YOUR_32_BYTE_ENCRYPTION_KEY_HERE");
		byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
		
		RijndaelManaged rDel = new RijndaelManaged ();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
		return UTF8Encoding.UTF8.GetString(resultArray);
	}
}
