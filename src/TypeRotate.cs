/// <summary>
/// Spin direction of ShieldRotate.
/// </summary>
public enum TypeRotate {
	Left,
	Right
}
