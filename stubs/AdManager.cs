// Stand-in for the AdMob ad service: shows no ad, counts each request and prints a line.
public static class AdManager {
	public static int requests;

	public static void showAdMobAd() {
		requests++;
		System.Console.WriteLine("ad requested (" + requests + ")");
	}
}
