/*
 * Holds a row and column pair as unsigned numbers describing a place in an OPC file. The
 * parameterless constructor starts both at zero, and the properties read and write them without
 * checks.
 */
namespace VALVINOR.OPC.Declaration.Model
{
    /// <summary>
    /// Describes a position in an OPC File
    /// </summary>
    public class OpcFilePosition
    {
        #region Fields
        private uint row, col;
        #endregion

        #region Constructors
        public OpcFilePosition()
        {
            this.row = this.col = 0;
        }

        public OpcFilePosition(uint row, uint col)
        {
            this.row = row;
            this.col = col;
        }

        #endregion

        #region Properties
        public uint Row
        {
            get { return this.row; }
            set { this.row = value; }
        }
        public uint Col
        {
            get { return this.col; }
            set { this.col = value; }
        }

        #endregion
    }
}
