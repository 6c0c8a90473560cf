namespace VALVINOR.OPC.Declaration.Model
{ 
    /// <summary>
    /// Handles (+,- )MAXINT-numbers
    /// </summary>
    public class Numbers
    {
        /// <summary>
        /// This Constant indicates in all Numeric variables that there is no Index
        /// </summary>
        public const int NoIndex = -1;
        /// <summary>
        /// This Constant indicates in all Numeric variables that there is no value assigned
        /// </summary>
        public const int NoInt = int.MinValue;
        /// <summary>
        /// This Constant indicates in all Long variables that there is no value assigned
        /// </summary>
        public const long NoLong = long.MinValue;
        /// <summary>
        /// This Constant indicates in all Float variables that there is no value assigned
        /// </summary>
        public const float NoFloat = float.MinValue;
        /// <summary>
        /// This Constant indicates in all Double variables that there is no value assigned
        /// </summary>
        public const double NoDouble = double.MinValue;
    }
}
