// Stand-in for the HOTween tweening library: the scripts import its namespace and call nothing
// from it.
namespace Holoville.HOTween
{
    public static class HOTween
    {
    }
}
