// Stand-in for the Facebook SDK's Facebook.Unity.InitDelegate (called when FB.Init completes).
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
