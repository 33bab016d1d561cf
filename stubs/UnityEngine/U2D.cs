// Stand-in for the Unity engine's SpriteAtlas (UnityEngine.U2D); plain, written from what src/ calls.
// An atlas asset file is {"sprites": ["name", ...]}; GetSprite gives a blank sprite of a listed name.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly HashSet<string> names;

        internal SpriteAtlas(string[] InNames)
        {
            names = new HashSet<string>(InNames ?? new string[0]);
        }

        public Sprite GetSprite(string InName)
        {
            return names.Contains(InName) ? new Sprite(InName) : null;
        }
    }
}
