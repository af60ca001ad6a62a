/*
 * The blinking eyes of a character. They are placed from markers as the mouth is, so they share
 * LipControl's SetPosition.
 */
public class EyeBlinkControl : LipControl {
}
