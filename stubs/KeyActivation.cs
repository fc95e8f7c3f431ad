// Stand-in for the licence activation client and its licence server. The server it stands for
// always refuses: every activation call answers false and says so in ErrStr, and the machine is
// never registered. No key, serial number, setting or date changes that.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Ekc.Comp
{
    public enum EnumActivationMode { None, VentilStop }

    public class AutoActivation
    {
        public EnumActivationMode ActivationMode { get { return EnumActivationMode.None; } }
    }

    public class KeyActivation
    {
        public KeyActivation() { ErrStr = ""; }

        public AutoActivation AutoActivation { get; } = new AutoActivation();

        public string ErrStr { get; private set; }

        // This machine's ID for the key provider: the first 16 hex digits of a SHA-256 of the
        // machine and user names, in four groups of four (e.g. 1A2B-3C4D-5E6F-7A8B).
        public string RegistrationID
        {
            get
            {
                using (var sha = SHA256.Create())
                {
                    var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName));
                    var hex = BitConverter.ToString(hash, 0, 8).Replace("-", "");
                    return hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
                }
            }
        }

        public bool IsRegistered() { return false; }

        public bool ActivateLicense(string key) { return Refuse("the license key"); }

        public bool GetActivationStatus(string serial) { return Refuse("the serial number"); }

        public bool AutoActivateLicense(string serial) { return Refuse("the activation"); }

        public bool AutoReactivateLicense(string serial) { return Refuse("the reactivation"); }

        private bool Refuse(string what)
        {
            ErrStr = "The license server refused " + what + ".";
            return false;
        }
    }
}
