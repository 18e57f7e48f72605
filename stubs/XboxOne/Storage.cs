// Stand-in for the Xbox One connected-storage plug-in (Storage): a user's container is a folder under
// Application.persistentDataPath/xbox-storage/user<id>/<container>, each blob a file in it. Creating,
// reading, submitting and querying complete on a later frame, when their callbacks run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Storage
{
    public enum ConnectedStorageCreationFlags
    {
        None = 0,
        OnDemand = 1
    }

    public enum ConnectedStorageStatus
    {
        Complete,
        Incomplete
    }

    public enum Storage_Result
    {
        STORAGE_OK = 0,
        STORAGE_INCOMPLETE = 1,
        STORAGE_E_NO_USER = 2,
        STORAGE_E_BLOB_NOT_FOUND = 3,
        STORAGE_E_BUFFER_TOO_SMALL = 4,
        STORAGE_E_IO = 5
    }

    public delegate void ConnectedStorageCreatedHandler(ConnectedStorage storage, CreateConnectedStorageOp op);
    public delegate void ReadDataMapHandler(ContainerContext storage, ReadDataMapAsyncOp op);
    public delegate void SubmitDataMapUpdatesHandler(ContainerContext storage, SubmitDataMapUpdatesAsyncOp op);
    public delegate void BlobInfoQueryHandler(ContainerContext storage, BlobInfoQueryAsyncOp op);

    public static class StorageManager
    {
        public static void Create()
        {
            UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelInfo, "storage manager created");
        }
    }

    public class StorageAsyncOp
    {
        public bool Success { get { return Result == Storage_Result.STORAGE_OK; } }
        public Storage_Result Result { get; internal set; }
    }

    public class CreateConnectedStorageOp : StorageAsyncOp
    {
    }

    public class SubmitDataMapUpdatesAsyncOp : StorageAsyncOp
    {
        public ConnectedStorageStatus Status { get; internal set; }
    }

    public class ReadDataMapAsyncOp : StorageAsyncOp
    {
        public DataMap Map { get; internal set; }
    }

    public class BlobInfoQueryAsyncOp : StorageAsyncOp
    {
        public BlobInfoQuery Query { get; internal set; }
    }

    public class BlobInfo
    {
        private readonly string name;
        private readonly uint totalSize;

        internal BlobInfo(string name, uint totalSize)
        {
            this.name = name;
            this.totalSize = totalSize;
        }

        public string Name { get { return name; } }
        public uint TotalSize { get { return totalSize; } }
    }

    public class BlobInfoQuery : IDisposable
    {
        private BlobInfo[] infos;

        internal BlobInfoQuery(BlobInfo[] infos)
        {
            this.infos = infos;
        }

        public uint Length { get { return (uint)infos.Length; } }

        public BlobInfo this[uint index] { get { return infos[index]; } }

        public void Dispose()
        {
            infos = new BlobInfo[0];
        }
    }

    /// <summary>Named buffers: the blobs to write, or the blobs to read with the room reserved for each.</summary>
    public class DataMap
    {
        internal readonly Dictionary<string, byte[]> buffers = new Dictionary<string, byte[]>();

        public static DataMap Create()
        {
            return new DataMap();
        }

        public void AddNewBuffer(string name, int size)
        {
            buffers[name] = new byte[size];
        }

        public void AddOrReplaceBuffer(string name, byte[] data)
        {
            buffers[name] = (byte[])data.Clone();
        }

        /// <summary>The buffer's bytes (after a read, the blob's bytes), or null when the map has no such buffer.</summary>
        public byte[] GetBuffer(string name)
        {
            byte[] data;
            return buffers.TryGetValue(name, out data) ? data : null;
        }
    }

    public class ContainerContext
    {
        internal string folder;

        /// <summary>Lists the container's blobs whose names start with the prefix.</summary>
        public void QueryBlobInfoAsync(string blobNamePrefix, BlobInfoQueryHandler callback)
        {
            BlobInfoQueryAsyncOp op = new BlobInfoQueryAsyncOp();
            ConsoleUtils.XboxOneHost.Later(delegate
            {
                string prefix = blobNamePrefix ?? string.Empty;
                BlobInfo[] infos = Directory.Exists(folder)
                    ? new DirectoryInfo(folder).GetFiles().Where(f => f.Extension != ".tmp" && f.Name.StartsWith(prefix, StringComparison.Ordinal))
                        .OrderBy(f => f.Name, StringComparer.Ordinal).Select(f => new BlobInfo(f.Name, (uint)f.Length)).ToArray()
                    : new BlobInfo[0];
                op.Query = new BlobInfoQuery(infos);
                callback(this, op);
            });
        }

        internal string BlobPath(string name)
        {
            return Path.Combine(folder, Path.GetFileName(name));
        }
    }

    public class ConnectedStorage : ContainerContext
    {
        /// <summary>Opens the user's container; fails when the user is not signed in.</summary>
        public static void CreateAsync(int userId, string containerName, ConnectedStorageCreatedHandler callback, ConnectedStorageCreationFlags flags)
        {
            CreateConnectedStorageOp op = new CreateConnectedStorageOp();
            ConsoleUtils.XboxOneHost.Later(delegate
            {
                ConnectedStorage storage = null;
                if (Users.UsersManager.FindUserById(userId) == null)
                {
                    op.Result = Storage_Result.STORAGE_E_NO_USER;
                    UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelError, "no connected storage for user " + userId);
                }
                else
                {
                    storage = new ConnectedStorage();
                    storage.folder = Path.Combine(UnityEngine.Application.persistentDataPath, "xbox-storage", "user" + userId, Path.GetFileName(containerName));
                }
                callback(storage, op);
            });
        }

        /// <summary>Reads every blob named in the map into it; fails when one is missing or bigger than its buffer.</summary>
        public void ReadAsync(DataMap map, ReadDataMapHandler callback)
        {
            ReadDataMapAsyncOp op = new ReadDataMapAsyncOp();
            ConsoleUtils.XboxOneHost.Later(delegate
            {
                op.Map = map;
                foreach (string name in map.buffers.Keys.ToList())
                {
                    string path = BlobPath(name);
                    if (!File.Exists(path))
                    {
                        op.Result = Storage_Result.STORAGE_E_BLOB_NOT_FOUND;
                        break;
                    }
                    byte[] data = File.ReadAllBytes(path);
                    if (data.Length > map.buffers[name].Length)
                    {
                        op.Result = Storage_Result.STORAGE_E_BUFFER_TOO_SMALL;
                        break;
                    }
                    map.buffers[name] = data;
                }
                callback(this, op);
            });
        }

        /// <summary>Writes the map's buffers as blobs (each written whole or not at all) and deletes the named ones.</summary>
        public void SubmitUpdatesAsync(DataMap updates, string[] deletes, SubmitDataMapUpdatesHandler callback)
        {
            SubmitDataMapUpdatesAsyncOp op = new SubmitDataMapUpdatesAsyncOp();
            Dictionary<string, byte[]> writes = updates == null ? new Dictionary<string, byte[]>() : new Dictionary<string, byte[]>(updates.buffers);
            string[] removes = deletes ?? new string[0];
            ConsoleUtils.XboxOneHost.Later(delegate
            {
                try
                {
                    Directory.CreateDirectory(folder);
                    // Each blob here goes through its own .tmp file and replaces its target on its
                    // own, so an exception partway through leaves the blobs before it written and
                    // the rest untouched. Xbox connected storage instead applies all the updates
                    // of one submission atomically.
                    foreach (KeyValuePair<string, byte[]> blob in writes)
                    {
                        string path = BlobPath(blob.Key);
                        File.WriteAllBytes(path + ".tmp", blob.Value);
                        File.Move(path + ".tmp", path, true);
                    }
                    foreach (string name in removes)
                    {
                        File.Delete(BlobPath(name));
                    }
                    op.Status = ConnectedStorageStatus.Complete;
                }
                catch (Exception e)
                {
                    op.Result = Storage_Result.STORAGE_E_IO;
                    op.Status = ConnectedStorageStatus.Incomplete;
                    UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelError, "submit failed: " + e.Message);
                }
                callback(this, op);
            });
        }
    }
}
