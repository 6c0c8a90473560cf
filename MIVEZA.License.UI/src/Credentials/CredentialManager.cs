using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MIVEZA.License.UI.Credentials
{
    /// <summary>A user name and password kept in the user's credential store under an application name.</summary>
    public class Credentials
    {
        public Credentials(string applicationName, string userName, string password)
        {
            ApplicationName = applicationName;
            UserName = userName;
            Password = password;
        }

        public string ApplicationName { get; private set; }

        public string UserName { get; private set; }

        public string Password { get; private set; }
    }

    /// <summary>Reads, writes and deletes generic credentials of the Windows credential store (advapi32).</summary>
    public static class CredentialManager
    {
        private const int GenericCredential = 1;
        private const int PersistLocalMachine = 2;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct Credential
        {
            public int Flags;
            public int Type;
            public IntPtr TargetName;
            public IntPtr Comment;
            public long LastWritten;
            public int CredentialBlobSize;
            public IntPtr CredentialBlob;
            public int Persist;
            public int AttributeCount;
            public IntPtr Attributes;
            public IntPtr TargetAlias;
            public IntPtr UserName;
        }

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode)]
        private static extern bool CredRead(string target, int type, int reservedFlag, out IntPtr credential);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode)]
        private static extern bool CredWrite(ref Credential credential, int flags);

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", CharSet = CharSet.Unicode)]
        private static extern bool CredDelete(string target, int type, int flags);

        [DllImport("advapi32.dll")]
        private static extern void CredFree(IntPtr credential);

        /// <summary>The credentials stored under the application name, or null.</summary>
        public static Credentials ReadCredential(string applicationName)
        {
            IntPtr pointer;
            if (!CredRead(applicationName, GenericCredential, 0, out pointer))
                return null;
            try
            {
                var credential = (Credential)Marshal.PtrToStructure(pointer, typeof(Credential));
                string password = credential.CredentialBlobSize > 0 ? Marshal.PtrToStringUni(credential.CredentialBlob, credential.CredentialBlobSize / 2) : string.Empty;
                return new Credentials(applicationName, Marshal.PtrToStringUni(credential.UserName), password);
            }
            finally
            {
                CredFree(pointer);
            }
        }

        /// <summary>Stores the user name and password under the application name, replacing what stood there.</summary>
        public static bool CreateCredential(string applicationName, string userName, string password)
        {
            byte[] blob = Encoding.Unicode.GetBytes(password ?? string.Empty);
            var credential = new Credential
            {
                Type = GenericCredential,
                Persist = PersistLocalMachine,
                TargetName = Marshal.StringToCoTaskMemUni(applicationName),
                UserName = Marshal.StringToCoTaskMemUni(userName ?? string.Empty),
                CredentialBlobSize = blob.Length,
                CredentialBlob = Marshal.AllocCoTaskMem(Math.Max(blob.Length, 1))
            };
            try
            {
                Marshal.Copy(blob, 0, credential.CredentialBlob, blob.Length);
                return CredWrite(ref credential, 0);
            }
            finally
            {
                Marshal.FreeCoTaskMem(credential.TargetName);
                Marshal.FreeCoTaskMem(credential.UserName);
                Marshal.FreeCoTaskMem(credential.CredentialBlob);
            }
        }

        public static bool DeleteCredential(string applicationName)
        {
            return CredDelete(applicationName, GenericCredential, 0);
        }
    }
}
