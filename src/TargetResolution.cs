/*
 * Serializable width and height pair with value equality, used as a resolution choice and shown as
 * "W x H".
 */
using UnityEngine;

[System.Serializable]
public class TargetResolution
{
    #region Fields
    public int width;
    public int height;
    #endregion

    #region Public Methods
    public TargetResolution(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
    
    public override bool Equals(object obj)
    {
        TargetResolution otherResolution = obj as TargetResolution;
        if (otherResolution == null)
        {
            return false;
        }

        return (this.width == otherResolution.width) &&
               (this.height == otherResolution.height);
    }

    public override int GetHashCode()
    {
        // XOR of the sides, so equal resolutions hash alike, and 1920 x 1080 and 1080 x 1920 share
        // a hash.
        return width ^ height;
    }

    public override string ToString()
    {
        return string.Format("{0} x {1}", width, height);
    }
    #endregion
}
