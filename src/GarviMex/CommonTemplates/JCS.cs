using System.Xml.Serialization;


namespace JCS {

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
  [System.SerializableAttribute()]
  public enum CoordSysType {
    
    /// <remarks/>
    ECEF,
    
    /// <remarks/>
    GEODETIC,
    
    /// <remarks/>
    GRID,
    
    /// <remarks/>
    LOCAL,
    
    /// <remarks/>
    VERTICAL,
  }
}
