/*
 * Waits for an AR surface. On entry it makes sure the title music is playing and shows the
 * find-surface UI; each frame it moves on to scale-and-rotate once the cube platform has a parent
 * object.
 */
using UnityEngine;


public class GameFindSurfaceState : IState
{
	private bool doFadeOut;
	public GameFindSurfaceState(bool doFadeOut)
	{
		this.doFadeOut = doFadeOut;
	}

	public void Enter()
	{

		if (!SoundController.Instance.IsPlaying ("TitleMusic")) {
			SoundController.Instance.ApplyNormalSnapshot ();
			SoundController.Instance.PlaySound ("TitleMusic");
		}

		GameUIController.Instance.SetFindSurfaceUI(doFadeOut);
	}

	public void Execute()
	{
		
		if(CubeController.Instance.GetParentObject() != null){
			GameController.Instance.GoToARScaleAndRotate();
		}

	}

	public void ExecuteLate()
	{
		
	}

	public void Exit()
	{
		
	}


}
