/*
 * Declares a platform-implemented sign-in check: whether the service is available, and an async
 * lookup of a user id's credential state as one of four values.
 */
using System.Threading.Tasks;

namespace CydeLor.Services
{
    public enum AppleSignInCredentialState
    {
        Authorized,
        Revoked,
        NotFound,
        Transferred
    }

    public interface IAppleSignInService
    {
        bool IsAvailable { get; }
        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);
    }
}
