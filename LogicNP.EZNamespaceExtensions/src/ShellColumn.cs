using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
    #region ShellColumn
    /// <summary>
    /// Represents a column header.
    /// </summary>
    /// <remarks>All columns created are visible unless you assign to DefaultVisible member initially.</remarks>
    public class ShellColumn
    {

        private bool defaultVisible;
        private ShellColumnFormat fmt;
        internal Guid fmtid;
        private string name;
        internal int pid;
        private ShellColumnDataType dataType;
        private int width;
        internal int index;
        internal CategorizerType categorizerType;
        internal ColumnStates state;
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        internal string formatModifier = string.Empty;

        /// <summary>
        /// Initializes a new instance of a column.
        /// </summary>
        /// <param name="name">Name of the header.</param>
        public ShellColumn(string name)
        {
            this.name = name;
            this.fmt = ShellColumnFormat.Left;
            this.dataType = ShellColumnDataType.String;
            this.fmtid = Guid.Empty;
            this.pid = -1;
            this.width = 40;
            this.defaultVisible = true;            
            this.index = -1;
            this.state = ColumnStates.None;
        }

        public string FormatModifier
        {
            get
            {
                return formatModifier;
            }
            set
            {
                formatModifier = value;
            }
        }

        /// <summary>
        /// Gets the column index that was assigned to the column.
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
        }

        public CategorizerType CategorizerType
        {
            get
            {
                return this.categorizerType;
            }
            set
            {
                this.categorizerType = value;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="ShellColumnFormat"/> for the column.
        /// </summary>
        public ShellColumnFormat Format
        {
            get
            {
                return this.fmt;
            }
            set
            {
                this.fmt = value;
            }
        }
        /// <summary>
        /// Gets or sets <see cref="Guid"/> format identifier for this column.
        /// </summary>
        public Guid FormatIdentifier
        {
            get
            {
                return this.fmtid;
            }
            set
            {
                this.fmtid = value;
            }
        }
        /// <summary>
        /// Gets or sets the property identifier for the column.
        /// </summary>
        public int PropertyIdentifier
        {
            get
            {
                return this.pid;
            }
            set
            {
                this.pid = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>
        /// Gets or sets the default visibility for the column.
        /// </summary>
        public bool DefaultVisible
        {
            get
            {
                return this.defaultVisible;
            }
            set
            {
                this.defaultVisible = value;
            }
        }
        /// <summary>
        /// Gets or sets the data type of the column.
        /// </summary>
        public ShellColumnDataType DataType
        {
            get
            {
                return this.dataType;
            }
            set
            {
                this.dataType = value;
            }
        }
        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }
        public ColumnStates State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }


    }
    #endregion
}
