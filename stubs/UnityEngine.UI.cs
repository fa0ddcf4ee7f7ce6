// Stand-in for Unity's UI: only the members the game and its scene use.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text;
}

public class Image : Behaviour
{
    public Sprite sprite;
}
