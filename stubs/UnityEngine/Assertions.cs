// Stand-in for UnityEngine.Assertions: the scripts import the namespace but call none of its methods.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
