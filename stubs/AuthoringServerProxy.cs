// Stand-in for the proxy of the disc-authoring server, which is not rebuilt here.
// Nothing calls a member on it.
namespace ASProxy
{
    public interface IAuthoringServerProxy
    {
    }

    public class AuthoringServerProxy : IAuthoringServerProxy
    {
    }
}
