/*
 * Unity-side TextureData subtype that adds nothing beyond the base constructor.
 */
namespace DragonBones
{
    internal class UnityTextureData : TextureData
    {
        public UnityTextureData() : base()
        {

        }

    }
}
