// Stand-in for the Unity dependency-injection container (Microsoft.Practices.Unity), which no
// package here serves under that namespace. The given code only creates a container, so this one
// is an empty container with no registrations.
namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer
    {
    }

    public class UnityContainer : IUnityContainer
    {
    }
}
