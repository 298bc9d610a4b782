/*
 * Stores and reads one generic credential per application name through the Windows credential
 * functions of advapi32. The password goes in as UTF-16 bytes and is read back by turning the
 * blob's byte count into a character count. ReadCredential frees the buffer that CredRead
 * allocates with CredFree. WriteCredential allocates its own blob buffer with CoTaskMem and frees
 * it once CredWrite returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace shortcut._Handlers
{
    /// <summary>
    /// Plain holder that ReadCredential fills. Password is already decoded text.
    /// </summary>
    public class Credential
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Generic credentials in the Windows credential store, kept on this machine under the
    /// application name.
    /// </summary>
    static class CredentialManager
    {
        private const uint CRED_TYPE_GENERIC = 1;
        private const uint CRED_PERSIST_LOCAL_MACHINE = 2;

        /// <summary>
        /// The stored credential, or null when none is stored.
        /// </summary>
        public static Credential ReadCredential(string applicationName)
        {
            IntPtr credentialPtr;
            // Every failure of CredRead, not only a missing entry, gives null. The Windows error
            // code is not read here.
            if (!CredRead(applicationName, CRED_TYPE_GENERIC, 0, out credentialPtr))
            {
                return null;
            }
            try
            {
                // The string fields are copied into managed strings, but CredentialBlob still
                // points into the unmanaged buffer. The password must therefore be read before
                // CredFree runs in finally.
                CREDENTIAL credential = (CREDENTIAL)Marshal.PtrToStructure(credentialPtr, typeof(CREDENTIAL));
                // CredentialBlobSize counts bytes, two per UTF-16 character. For example, a
                // 20-byte blob gives 10 characters, and an odd size loses its last byte to integer
                // division.
                return new Credential
                {
                    UserName = credential.UserName,
                    Password = Marshal.PtrToStringUni(credential.CredentialBlob, (int)credential.CredentialBlobSize / 2)
                };
            }
            finally
            {
                CredFree(credentialPtr);
            }
        }

        /// <summary>
        /// 0 on success, else the Windows error code.
        /// </summary>
        public static uint WriteCredential(string applicationName, string userName, string secret)
        {
            // Encoding.Unicode is UTF-16LE, two bytes per character, which matches the halving in
            // ReadCredential. For example, a 6-character secret becomes 12 bytes.
            byte[] blob = Encoding.Unicode.GetBytes(secret);
            CREDENTIAL credential = new CREDENTIAL
            {
                Type = CRED_TYPE_GENERIC,
                TargetName = applicationName,
                UserName = userName,
                CredentialBlobSize = (uint)blob.Length,
                CredentialBlob = Marshal.AllocCoTaskMem(blob.Length),
                Persist = CRED_PERSIST_LOCAL_MACHINE
            };
            try
            {
                Marshal.Copy(blob, 0, credential.CredentialBlob, blob.Length);
                // GetLastWin32Error is valid because the import sets SetLastError, and it is read
                // straight after the failing call.
                return CredWrite(ref credential, 0) ? 0 : (uint)Marshal.GetLastWin32Error();
            }
            finally
            {
                // The blob buffer is freed whether the write succeeded or failed.
                Marshal.FreeCoTaskMem(credential.CredentialBlob);
            }
        }

        /// <summary>
        /// The fields follow the Win32 CREDENTIALW layout in order. Sequential layout and the
        /// Unicode charset make the string fields marshal as wide-character pointers, so reordering
        /// or removing a field breaks both calls.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDENTIAL
        {
            public uint Flags;
            public uint Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public uint CredentialBlobSize;
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        /// <summary>
        /// CredReadW allocates the returned buffer, and ReadCredential releases it with CredFree.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, uint type, uint flags, out IntPtr credential);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite([In] ref CREDENTIAL credential, uint flags);

        [DllImport("advapi32.dll")]
        private static extern void CredFree(IntPtr buffer);
    }
}
