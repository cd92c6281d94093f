/*
 * Declares four orientations, two line directions, three axes and three axis planes.
 */
namespace Solsalor.GameCore{
public enum Orientation { Right, Forward, Left, Backward }

public enum OrientationLine { Horizontal, Vertical }

public enum Asix { X, Y, Z }

public enum Asix2 { XY, XZ, YZ }


}
