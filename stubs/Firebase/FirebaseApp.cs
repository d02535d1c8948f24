// Stand-in for Firebase.FirebaseApp (Firebase Unity SDK): the dependency check always finds everything available.
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
