/*
 * Shows the logo for LogoDisplay_Duration seconds, then loads the MainPatch scene through a
 * delayed Invoke scheduled in Start.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

 public class RsGlobalLogo : MonoBehaviour
{
	public float LogoDisplay_Duration = 1.0f;
	
	void Awake()
	{
	}
	
	void Start()
	{
		Invoke( "GoNextScene", LogoDisplay_Duration );
	}
	
	void GoNextScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene( "MainPatch" );
	}
}
