/*
 * Values the tailoring levels share: ChooseFabric picks the cloth colours for the garment of
 * DressMode (1 to 3), and StitchLevel sews it for character charNo.
 */
using UnityEngine;

public static class commonVar {

	public static int charNo = 0;
	public static int DressMode = 1;
	public static int colorNo = 0;
	public static int colorNo2 = 0;
	public static Color clothColor = Color.white;
	public static Color clothColor2 = Color.white;
}
