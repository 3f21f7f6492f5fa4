/// <summary>
/// Pipe direction: Ngang is entered sideways, Doc from the top.
/// </summary>
public enum TypeMatCong {
	Ngang,
	Doc
}
