/*
 * Enumerations for texture pixel formats, filtering and wrap modes, plus a loader contract that
 * attaches a texture to an atlas page from a path and later releases it.
 */
namespace Spine
{
    public enum Format
    {
        Alpha,
        Intensity,
        LuminanceAlpha,
        RGB565,
        RGBA4444,
        RGB888,
        RGBA8888
    }

    public enum TextureFilter
    {
        Nearest,
        Linear,
        MipMap,
        MipMapNearestNearest,
        MipMapLinearNearest,
        MipMapNearestLinear,
        MipMapLinearLinear
    }

    public enum TextureWrap
    {
        MirroredRepeat,
        ClampToEdge,
        Repeat
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, string path);

        /// <summary>
        /// The texture is passed as object, so its concrete type is left to the implementation.
        /// </summary>
        void Unload(object texture);
    }
}
