/*
 * Contract for creating each kind of skeleton attachment for a skin by name; all but bounding
 * boxes also take a path.
 */
namespace Spine
{
    public interface AttachmentLoader
    {
        RegionAttachment NewRegionAttachment(Skin skin, string name, string path);

        MeshAttachment NewMeshAttachment(Skin skin, string name, string path);

        SkinnedMeshAttachment NewSkinnedMeshAttachment(Skin skin, string name, string path);

        BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name);
    }
}
