/*
 * A node of a pattern path: a location, two control vectors, a rule string and flags for smooth,
 * arc, notch and rule point. Each setter returns early when the value is unchanged. Most setters
 * raise a property-change notification, and those that affect shape also call the owning path's
 * InvalidateGeometry. Path can only be set inside the assembly. The copy constructor attaches the
 * new node to a given path, while Copy returns a node with no path.
 */
using System.ComponentModel;
using System.Windows;
using Seldevik.ComponentModel;
using Seldevik.PGM.Extensibility;

namespace Seldevik.PGM.Models
{
  public class PatternNode : ObservableObject
  {
    /// <summary>
    /// Owning path; null while the node is detached, and then no geometry invalidation happens.
    /// </summary>
    private PatternPath _path;
    private Point _location;
    private Vector _prevControl;
    private Vector _nextControl;
    private bool _isSmooth;
    private bool _isArc;
    private bool _isNotch;
    private string _gRule;
    private bool _isRulePoint;

    public PatternNode ()
    {
    }

    public PatternNode ( double x, double y )
      : this( new Point( x, y ), false )
    {
    }

    public PatternNode ( Point location )
      : this( location, false )
    {
    }

    public PatternNode ( double x, double y, bool isSmooth )
      : this( new Point( x, y ), isSmooth )
    {
    }

    /// <summary>
    /// Writes the location field directly, so no notification is raised. IsSmooth goes through its
    /// setter, but Path is still null here, so nothing is invalidated.
    /// </summary>
    public PatternNode ( Point location, bool isSmooth )
    {
      _location = location;
      IsSmooth = isSmooth;
    }

    /// <summary>
    /// Path is assigned first, so every later setter whose value differs from the default also
    /// invalidates p's geometry.
    /// </summary>
    public PatternNode ( PatternNode node, PatternPath p )
    {
      Path = p;
      Location = node.Location;
      NextControl = node.NextControl;
      PrevControl = node.PrevControl;
      IsArc = node.IsArc;
      IsNotch = node.IsNotch;
      IsRulePoint = node.IsRulePoint;
      GRule = node.GRule;
      IsSmooth = node.IsSmooth;
    }

    /// <summary>
    /// Kept out of designer serialization.
    /// </summary>
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public PatternPath Path
    {
      get
      {
        return _path;
      }
      internal set
      {
        if ( _path == value )
          return;
        _path = value;
        RaisePropertyChanged( StringTable.LookupString( 27289 ) );
      }
    }
    public Point Location
    {
      get
      {
        return _location;
      }
      set
      {
        if ( _location == value )
          return;
        _location = value;
        RaisePropertyChanged( StringTable.LookupString( 27292 ) );
        InvalidateRuleParent();
      }
    }
    public Vector PrevControl
    {
      get
      {
        return _prevControl;
      }
      set
      {
        // Unlike Location, the control setters raise no property-change notification; they only
        // invalidate the path geometry.
        if ( _prevControl == value )
          return;
        _prevControl = value;
        InvalidateRuleParent();
      }
    }
    public Vector NextControl
    {
      get
      {
        return _nextControl;
      }
      set
      {
        if ( _nextControl == value )
          return;
        _nextControl = value;
        InvalidateRuleParent();
      }
    }

    /// <summary>
    /// A zero vector means the node has no control on that side: (0, 0) gives false, while (0, 2)
    /// gives true.
    /// </summary>
    public bool HasNextControl
    {
      get
      {
        return NextControl.X != 0 || NextControl.Y != 0;
      }
    }

    public bool HasPrevControl
    {
      get
      {
        return PrevControl.X != 0 || PrevControl.Y != 0;
      }
    }

    [DefaultValue(false)]
    public bool IsSmooth
    {
      get
      {
        return _isSmooth;
      }
      set
      {
        if ( _isSmooth == value )
          return;
        _isSmooth = value;
        RaisePropertyChanged( StringTable.LookupString( 27271 ) );
        InvalidateRuleParent();
      }
    }

    [DefaultValue( false )]
    public bool IsArc
    {
      get
      {
        return _isArc;
      }
      set
      {
        if ( _isArc == value )
          return;
        _isArc = value;
        RaisePropertyChanged( StringTable.LookupString( 27278 ) );
        InvalidateRuleParent();
      }
    }

    [DefaultValue( false )]
    public bool IsNotch
    {
      get
      {
        return _isNotch;
      }
      set
      {
        if ( _isNotch == value )
          return;
        _isNotch = value;
        RaisePropertyChanged( StringTable.LookupString( 27380 ) );
        InvalidateRuleParent();
      }
    }

    /// <summary>
    /// Has no effect on a detached node; an attached node makes its path rebuild geometry after any
    /// shape-related change.
    /// </summary>
    private void InvalidateRuleParent ()
    {
      if ( Path != null )
        Path.InvalidateGeometry();
    }

    public string GRule
    {
      get
      {
        return _gRule;
      }
      set
      {
        // Changing the rule only notifies listeners; it does not invalidate the path geometry.
        if ( _gRule == value )
          return;
        _gRule = value;
        RaisePropertyChanged( StringTable.LookupString( 27388 ) );
      }
    }

    [DefaultValue( false )]
    public bool IsRulePoint
    {
      get
      {
        return _isRulePoint;
      }
      set
      {
        if ( _isRulePoint == value )
          return;
        _isRulePoint = value;
        RaisePropertyChanged( StringTable.LookupString( 27362 ) );
        InvalidateRuleParent();
      }
    }

    /// <summary>
    /// Formats only the location, for example "(3.5, 2)".
    /// </summary>
    public override string ToString ()
    {
      return $"({_location.X}, {_location.Y})";
    }

    /// <summary>
    /// Produces a detached copy: Path stays null, so the initializer's setters raise notifications
    /// but trigger no geometry invalidation. Use the copy constructor to attach the copy to a path.
    /// </summary>
    public PatternNode Copy ()
    {
      return new PatternNode
      {
        IsRulePoint = IsRulePoint,
        PrevControl = PrevControl,
        NextControl = NextControl,
        GRule = GRule,
        IsArc = IsArc,
        IsSmooth = IsSmooth,
        IsNotch = IsNotch,
        Location = Location
      };
    }
  }
}
