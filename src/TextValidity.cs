/// <summary>
/// The text check that the union windows hand to Union.checkCreate / checkUpdateDeclaration; the
/// checks themselves (KeyWordKit, lengths) are made there.
/// </summary>
public class TextValidity {
}
