/// <summary>
/// Level-editor item for the piggy bank. EditMapEditor adds it to the Edit_Pig prefab; a new level
/// saves it at once, so the prefab's layout gives its defaults.
/// </summary>
public class EditPig : EditFix
{
    protected override void Awake()
    {
        Sname = "Edit_Pig";
        mTagerType = EditMapEditor.TagerType.Pig;
        base.Awake();
    }
}
