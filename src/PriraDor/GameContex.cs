/*
 * Holds game-wide counters and flags in static fields, so every class shares one copy of each
 * value for as long as the program runs. numLifes starts at 6, curLevel and nextLevel at 1 and 2,
 * and admodShowReadyScene at true; the rest start at zero or false.
 */
namespace PriraDor
{
	using UnityEngine;
	
	

	

	

	public class GameContex 
	{

		public static int numScore;

		public static int numCoin;


		//*************** Edit Variable of Game****************************//
		public static int numLifes = 6;

		//*************** -->Sys Level<-- *********************************//
		public static int curLevel = 1;

		public static int nextLevel = 2;

		public static bool admodShowReadyScene = true;

		//****************************** Button Character ******************//

		public static bool isSupperMario;

		public static bool isShooting;

		public static bool isShield;
	}
}
