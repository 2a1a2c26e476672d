using UnityEngine;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class SSLErrorHandler{
    //these variables are local static so are not accessible outside the class
    private static readonly Predicate<X509ChainStatus> CheckPartialChain = f => f.Status == X509ChainStatusFlags.PartialChain;
    private static readonly Predicate<X509ChainStatus> CheckRevocationStatusUnknown = f => f.Status == X509ChainStatusFlags.RevocationStatusUnknown;
    private static readonly Predicate<X509ChainStatus> CheckOfflineRevocation = f => f.Status == X509ChainStatusFlags.OfflineRevocation;
    //This is a custom handler method for our certificate verification, used instead of the 'ServerCertificateValidationCallback' method: a chain that does not lead to a trusted root is refused, even the partial chain whose revocation could not be checked.
    public static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        if (sslPolicyErrors == SslPolicyErrors.None) {
            return true;
        }

        if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors) {
            if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateNameMismatch || sslPolicyErrors != SslPolicyErrors.RemoteCertificateNotAvailable) {

                bool chainIsPartial = Array.FindIndex(chain.ChainStatus, CheckPartialChain) > -1;
                bool chainIsUnkown = Array.FindIndex(chain.ChainStatus, CheckRevocationStatusUnknown) > -1;
                bool chainIsOffline = Array.FindIndex(chain.ChainStatus, CheckOfflineRevocation) > - 1;

                if (chain.ChainStatus.Length == 3 && chainIsPartial && chainIsUnkown && chainIsOffline) {
                    return false;
                }
                return false;
            }
        }
        return false;
    }
}
