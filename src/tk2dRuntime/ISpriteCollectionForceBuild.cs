using UnityEngine;

namespace tk2dRuntime
{
    /// <summary>
    /// Lets callers test whether an object depends on a sprite collection and rebuild it.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection); // is this builder instance using this collection?
        void ForceBuild();      // whatever you need to force build your data
    }
}
