using System;
using UnityEngine;

//Size Enum for banner ads
public enum MoPubBannerType
{
	/// <summary>
	/// Member order sets each underlying int value, so reordering or inserting members changes any
	/// value stored or passed as an int.
	/// </summary>
	Size320x50,
	Size300x250,
	Size728x90,
	Size160x600
}

//Position enum for banner ads. This sets the anchor to the screen in which the advertisement will be placed in.
public enum MoPubAdPosition
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}

//Placement enum that indicates what anchor the position should adjust by when the size of the banner becomes larger the more it loads
//content. Keep in mind 300x250 is innately supposed to be centered so it reflects that in the placement.
public enum MoPubAdPlacement
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum InterstitialEnum{
	INTERSTITIAL_ID,
	CHARTBOOST_ID,
	CHARTBOOST_SIGNATURE,
	REVMOB_IOS,
	REVMOB_ANDROID
}
