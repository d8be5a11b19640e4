/*
 * Static flags and the current level, shared by scripts across scene loads. GameManager.Start
 * resets most of them at each mission start; a few keep their defaults until changed.
 */
using UnityEngine;

namespace GlobalScripts
{
	public static class GlobalInfo {
	
		public static bool cameraFlag;
		public static bool cameraTrans;
		public static int levelnumber;
		public static bool istankshell;
		public static bool isgunshell;
		public static bool aaaa;
		public static bool bbbb;
		public static bool isStartlauch;
		public static bool isPause;
		public static bool isEnd;
		public static bool isCivilianshoot;


		public static bool targetposdefault = true;
		public static bool istankaim = true;
		public static bool isSound = true;
		public static bool isMusic = true;
	 
		public static bool isReadbolt =true;
	}
}
