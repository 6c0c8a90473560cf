/*
 * Enumerations for the tree's label bitmaps and label states, operation triggers, quick-find,
 * sorting, structure edits, line style and sort indicator state. Each member has an explicit
 * value, so the numbers stay fixed when members are reordered or added.
 */
namespace MIVEZA.TreeView
{
    public enum LabelBitmapStyle
    {
        User = 0,
        RadioButtonsRoot = 1,
        RadioButtonsAll = 2,
        CheckBoxesRoot = 3,
        CheckBoxesAll = 4,
        /// <summary>
        /// These aliases repeat earlier values: RadioButton is 1 (RadioButtonsRoot), CheckBox is 3
        /// (CheckBoxesRoot) and ThreeStateCheckBox is 4 (CheckBoxesAll). Converting 4 to a string
        /// can therefore give either name.
        /// </summary>
        RadioButton = RadioButtonsRoot,
        CheckBox = CheckBoxesRoot,
        ThreeStateCheckBox = CheckBoxesAll,
    }

    public enum LabelState
    {
        None = 0,
        RadioButtonOff = 1,
        RadioButtonOn = 2,
        Unchecked = 3,
        Indeterminate = 4,
        Checked = 5,
        Automatic = 6,

    }

    public enum OperationTrigger
    {
        User = 0,
        Undo = 1,
        Redo = 2,
        UpdateMenu = 3,
        Replace = 4,
        Implicite = 5
    }

    public enum QuickFindMode 
    { 
        None = 0, 
        FirstColumn = 1, 
        AllColumns = 2
    };

    /// <summary>
    /// RootIPAddress and AllIPAddress take 9 and 10, after the other Root/All members. A
    /// Root-versus-All check cannot rely on a numeric range alone.
    /// </summary>
    public enum SortMode
    {
        None = 0,
        RootText = 1,
        RootOrdinal = 2,
        RootNumber = 3,
        RootCustom = 4,
        AllText = 5,
        AllOrdinal = 6,
        AllNumber = 7,
        AllCustom = 8,
        RootIPAddress = 9,
        AllIPAddress = 10
    }

    public enum SortOperation
    {
        Ascending = 0,
        Descending = 1,
        UndoAscending = 2,
        UndoDescending = 3
    }

    public enum StructureEditOperation
    {
        Delete = 0,
        Insert = 1,
        Move = 2,
        Copy = 3,
        Cut = 4
    }

    public enum TreeLineStyle
    {
        None = 0,
        Dotted = 1,
        Solid = 2
    }

    public enum SortState
    {
        None = 0,
        Up = 1,
        Down = 2
    }

}
