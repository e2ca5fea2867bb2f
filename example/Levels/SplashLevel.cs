using UnityEngine;

//	The first level: the logo fades in and out, and the beta gate checks its date
public static class SplashLevel
{
	public static void Build ()
	{
		Logo();
		
		//	The beta has ended: a start always goes to "betaClosed"
		BetaMenager betaMenager = Make.Object("BetaMenager", null).AddComponent<BetaMenager>();
		betaMenager.beta = true;
		betaMenager.setExpireDate = "01012013";
	}
	
	//	The logo and its fade; the gate above loads "betaClosed" on the first frame, before the fade begins
	public static SplashScreen Logo ()
	{
		GUITexture logo = Make.Object("Logo", null).AddComponent<GUITexture>();
		logo.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		
		SplashScreen splash = Make.Object("SplashScreen", null).AddComponent<SplashScreen>();
		splash.logo = logo;
		splash.timeBeforeFade = 0.5f;
		splash.fadeDuration = 1f;
		splash.splashScreenDuration = 2f;
		splash.levelToLoad = "Start Menu Paid";
		return splash;
	}
}
