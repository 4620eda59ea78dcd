/*
 * Names for the four attachment kinds a loader can create.
 */
namespace Spine
{
    public enum AttachmentType
    {
        region,
        boundingbox,
        mesh,
        skinnedmesh
    }
}
