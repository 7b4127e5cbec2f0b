// Stand-in for the Firebase SDK core (Firebase.FirebaseApp): the dependency check always answers Available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        /// <summary>An already finished task; ContinueWith still runs its continuation on the thread pool, as on a device.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
