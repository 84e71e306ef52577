// Stand-in for UnityEngine.Sprite (Unity engine): missing art, a named blank placeholder.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }
}
