// Stand-in for UnityEngine.SceneManagement and UnityEngine.Serialization, which the game imports but does not call (Unity is not available here).
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Has no members, unlike Unity's SceneManager.
    /// </summary>
    public static class SceneManager
    {
    }
}

// a namespace with no type in it does not reach the game's assembly
namespace UnityEngine.Serialization
{
    internal static class Namespace
    {
    }
}
