/*
 * Base for the declaration model objects shown here: it carries an OpcTypes tag, a Row number and,
 * per property name, an optional position within a file. The position map stays null until the
 * first SetOpcFilePosition call, and both lookup methods treat a null map the same as a missing
 * key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VALVINOR.OPC.Declaration.Model
{
    [Serializable]
    public class OpcObject : ICloneable
    {
        public int Row{get;set;}

        #region Static

        public enum OpcTypes
        {            
            TAG,
            TAG_ACCESS_DATA,
            TAG_FORMAT_DATA,
            TAG_VALUES_DATA,
            ALARM,
            ALARM_LIMIT,
            ALARM_DIGITAL,
            ALARM_DATA_SET,
            MAPOBJECT,
            TAG_OBJECT,
            PVI_PROCESS_OBJECT,
            CUSTOM_PROPERTY,
            PV_OBJECT,
            COMMUNICATION_PATH,
            NO_OPC_OBJECT
        }          

        #endregion

        /// <summary>
        /// Keyed by property name and created lazily by SetOpcFilePosition, so an object with no
        /// recorded positions holds no dictionary.
        /// </summary>
        private Dictionary<string, OpcFilePosition> dictOpcFilePositions;


        private OpcTypes opcType;
        public OpcTypes OpcType
        {
            get { return opcType; }
            set { opcType = value; }
        }


        public OpcObject(OpcTypes anOpcType)
        {
            opcType = anOpcType;
            dictOpcFilePositions = null;
        }

        /// <summary>
        /// Copies only the type tag; Row and any file positions keep their initial values in the
        /// copy. The alarm classes override this.
        /// </summary>
        public virtual object Clone()
        {
            OpcObject opcObject = new OpcObject(OpcType);
            return opcObject;
        }

        /// <summary>
        /// Returns null both when nothing is recorded for the name and when no position has ever
        /// been set; a null name throws ArgumentNullException once the dictionary exists.
        /// </summary>
        public OpcFilePosition GetOpcFilePosition(string propertyName)
        {
            if (dictOpcFilePositions == null)
            {
                return null;
            }

            if (dictOpcFilePositions.ContainsKey(propertyName))
            {
                return dictOpcFilePositions[propertyName];
            }
            return null;
        }

        /// <summary>
        /// Reports a position through out values: it returns true with the stored Row and Col when
        /// found, and otherwise false with both set to 0.
        /// </summary>
        public bool GetOpcFilePosition(string propertyName, out uint row, out uint col)
        {
            if (dictOpcFilePositions == null)
            {
                row = col = 0;
                return false;
            }

            if (dictOpcFilePositions.ContainsKey(propertyName))
            {
                OpcFilePosition pos = dictOpcFilePositions[propertyName];
                if (pos != null)
                {
                    row = pos.Row;
                    col = pos.Col;
                    return true;
                }
                row = col = 0;
                return false;
            }


            row = col = 0;
            return false;
        }

        /// <summary>
        /// A null position is ignored and leaves any earlier entry in place; a position for a name
        /// already present replaces the old one.
        /// </summary>
        public void SetOpcFilePosition(string propertyName, OpcFilePosition filePos)
        {
            if (filePos == null)
            {
                return;
            }
            if (dictOpcFilePositions == null)
            {
                dictOpcFilePositions = new Dictionary<string, OpcFilePosition>();
            }
            if( dictOpcFilePositions.ContainsKey(propertyName))
            {
                dictOpcFilePositions[propertyName] = filePos;
                return;
            }
            dictOpcFilePositions.Add(propertyName, filePos);
        }

        /// <summary>
        /// Wraps the row and column in a new OpcFilePosition and stores it through the overload
        /// above.
        /// </summary>
        public void SetOpcFilePosition(string propertyName, uint row, uint col)
        {
           OpcFilePosition filePos = new OpcFilePosition(row, col);
           SetOpcFilePosition(propertyName, filePos);
        }

    }
}
