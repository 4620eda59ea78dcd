/*
 * Reply echoing the main profile index Idx.
 */
namespace ZenteDex.Network
{
    public class RES_SET_MAINPROFILE_IDX : Res_Base
    {
        public int Idx;
    }
}
