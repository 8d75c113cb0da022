/*
 * Enums that name coordinate axes, covariance and error terms, scale factors, coordinate system
 * kinds and geodesic vector values, each by a fixed integer position.
 */
namespace CSTransform
{
  public enum CSAxis 
  { 
    X = 0, 
    Y = 1, 
    Z = 2 
  }


  public enum CSError 
  { 
    CovX = 0, 
    CovY, 
    CovZ, 
    CovXY, 
    CovYZ, 
    CovXZ, 
    
    /// <summary>
    /// SigmaX continues the numbering at 6, after the six covariance members.
    /// </summary>
    SigmaX, 
    SigmaY, 
    SigmaZ, 
    CorXY, 
    CorXZ, 
    CorYZ 
  }


  public enum CSScaleFactor 
  { 
    CombinedGroundFactor = 0, 
    ElevationFactor = 1, 
    GridScaleFactor = 2, 
    Convergence = 3 
  }


  public enum CSType 
  { 
    ECEF = 0, 
    GEO = 1, 
    GRID = 2, 
    LOCAL = 3 
  }


  public enum CSVectGeoData 
  { 
    EllipsoidalDist = 0, 
    Azimuth_F = 1, 
    Azimuth_B = 2, 
    ElevAngle_F = 3, 
    ElevAngle_B = 4 
  }
}
