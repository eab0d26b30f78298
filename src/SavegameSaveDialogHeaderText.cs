/// <summary>
/// Displays the header text supplied by the save dialog subclass.
/// </summary>
public class SavegameSaveDialogHeaderText : UIText<SavegameSaveDialog>
{
    protected override string GetText( SavegameSaveDialog saveDialog )
    {
        return saveDialog.GetHeader() ;
    }
}
