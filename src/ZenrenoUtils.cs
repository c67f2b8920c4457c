using UnityEngine;

public class ZenrenoUtils {
	/// <summary>
	/// Leaves a game for the title, undoing first what the pause view and the score screen leave
	/// behind: stopped time and the pause.
	/// </summary>
	public static void ZenrenoQuit () {
		com_public.setTimeOne();
		com_public.setGameResume();
		Application.LoadLevel(0);
	}
}
