/*
 * Crafting request that names a MakeCraftingID and the number of items to make.
 */
namespace ZenteDex.Network
{
    public class REQ_CRAFTING_MAKEITEM : Req_Base
    {
        public int MakeCraftingID;
        public int MakeItemCount;
    }
}
