using UnityEngine;

/// <summary>
/// The ruby purchase dialog ("DialogAddRuby"), opened after the charge protection dialog.
/// </summary>
public class AddRubyDialog : DialogBase
{
}
