// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security). The obfuscated key
// classes GooglePlayTangle and AppleTangle hold no key here (empty arrays), and
// CrossPlatformValidator checks no signature, so it accepts no receipt: Validate always throws
// IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message)
            : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }

        string productID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }

        public string productID { get; private set; }

        public string purchaseToken { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }

        public string productID { get; private set; }
    }

    /// <summary>The Google Play public key: none in this build.</summary>
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    /// <summary>The Apple root certificate: none in this build.</summary>
    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] _googlePublicKey;
        private readonly byte[] _appleRootCert;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _googlePublicKey = googlePublicKey;
            _appleRootCert = appleRootCert;
            AppBundleId = appBundleId;
        }

        public string AppBundleId { get; private set; }

        /// <summary>Always throws: without a key nothing can be checked, and no signature checking is rebuilt.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if ((_googlePublicKey == null || _googlePublicKey.Length == 0) && (_appleRootCert == null || _appleRootCert.Length == 0))
            {
                throw new IAPSecurityException("No receipt key is present in this build.");
            }

            throw new IAPSecurityException("Receipt signatures are not checked in this build.");
        }
    }
}
