/*
 * Attribute for classes that carries the settings of a namespace extension target: a name that may
 * never be null or empty, the target kind and item attributes. Optional display values default to
 * -1 or an empty string, and named root-node properties are collected in a table.
 */
using System;
using System.Collections;

namespace LogicNP.EZNamespaceExtensions
{
  [AttributeUsage(AttributeTargets.Class)]
	public class NSETargetInfo : Attribute
	{
    private NSEItemAttributes attributes;
    private NSEVisibility nseVisibility;
    private string name;
    private NSETarget nseTarget;
    private int iconIndex = -1;
    private int sortOrderIndex = -1;
    private string iconFile = string.Empty;
    private string infoTip = string.Empty;
    private string tileInfo = string.Empty;
    private string fileSystemFolder = string.Empty;
    /// <summary>
    /// Filled by AddRootNodeProperty; adding a name that is already present replaces its earlier
    /// value.
    /// </summary>
    internal Hashtable rootNodeProperties = new Hashtable();

    private ControlPanelCategory cpCategory;

    private string protocol;

    public void AddRootNodeProperty(string name,object value)
    {
      rootNodeProperties[name] = value;
    }

    /// <summary>
    /// Copies the name, target, attributes, visibility, icon index and file, info tip, folder,
    /// category and protocol. The copy keeps default values for SortOrderIndex and TileInfo and
    /// gets its own empty root-node property table.
    /// </summary>
    public NSETargetInfo Clone()
    {
      NSETargetInfo t =  new NSETargetInfo(name,nseTarget,attributes);
      t.nseVisibility = this.nseVisibility;
      t.iconIndex = this.iconIndex;
      t.iconFile = this.iconFile;
      t.infoTip = this.infoTip;
      t.fileSystemFolder = this.fileSystemFolder;
      t.cpCategory = this.cpCategory;
      t.protocol = this.protocol;

      return t;
    }

    public ControlPanelCategory ControlPanelCategory
    {
      set { this.cpCategory = value; }
      get { return this.cpCategory; }
    }

    public String Protocol
    {
      set { this.protocol = value; }
      get { return this.protocol; }
    }

    /// <summary>
    /// Throws ArgumentException for a null or empty name, the same rule the Name setter enforces.
    /// </summary>
    public NSETargetInfo(string name,NSETarget nseTarget, NSEItemAttributes attributes)
    {
      if(name==null || name==string.Empty)
        throw new ArgumentException("name");

      this.nseTarget = nseTarget;
      this.name = name;
      this.attributes = attributes;
    }

    public NSEItemAttributes Attributes
    {
      set { this.attributes = value; }
      get { return this.attributes; }
    }

    public NSEVisibility NSEVisibility
    {
      set { this.nseVisibility = value; }
      get { return this.nseVisibility; }
    }

    public int IconIndex
    {
      set { this.iconIndex = value; }
      get { return this.iconIndex; }
    }

    public int SortOrderIndex
    {
      set { this.sortOrderIndex = value; }
      get { return this.sortOrderIndex; }
    }

    public string IconFile
    {
      set { this.iconFile = value; }
      get { return this.iconFile; }
    }

    public string TileInfo
    {
      set { this.tileInfo = value; }
      get { return this.tileInfo; }
    }

    public string InfoTip
    {
      set { this.infoTip = value; }
      get { return this.infoTip; }
    }

    public string Name
    {
      set 
      {
        if(value==null || value==string.Empty)
          throw new ArgumentException();
        this.name = value; 
      }
      get { return this.name; }
    }

    public string FileSystemFolder
    {
      // Rejects null or empty values even though the field starts as an empty string, so an empty
      // folder only remains if the property is never set.
      set
      {
        if (value == null || value == string.Empty)
          throw new ArgumentException();
        this.fileSystemFolder = value;
      }
      get { return this.fileSystemFolder; }
    }

    public NSETarget Target
    {
      set { this.nseTarget = value; }
      get { return this.nseTarget; }
    }
  }
}
