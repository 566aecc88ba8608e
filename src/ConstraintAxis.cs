/// <summary>
/// The axis a RotationConstraint bounds.
/// </summary>
public enum ConstraintAxis { X, Y, Z }
