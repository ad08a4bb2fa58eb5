/*
 * Callback contract for ad events, each given the ad type as a string, plus install success or
 * failure carrying a message.
 */
using System;

	public interface IRevMobListener{

        void AdDidReceive(string revMobAdType);
        void AdDidFail(string revMobAdType);
        void AdDisplayed(string revMobAdType);
        void UserClickedInTheAd(string revMobAdType);
        void UserClosedTheAd(string revMobAdType);

        void InstallDidReceive(String	message);
        void InstallDidFail(String message);
	}
