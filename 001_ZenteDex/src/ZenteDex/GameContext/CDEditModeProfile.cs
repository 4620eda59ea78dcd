/*
 * Edit-mode profile filled by Init from a given profile, so sale proceeds credited during editing
 * go to this object.
 */
namespace ZenteDex.GameContext
{
	using ZenteDex.Network;

	public class CDEditModeProfile : CDProfile
	{
		public CDEditModeProfile()
		{
		}

		public void Init(CDProfile profile)
		{
			RsNetFunction.CopyTo(this, profile);
		}
	}
}
