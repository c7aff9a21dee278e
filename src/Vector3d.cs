/// <summary>
/// double 좌표 (맵 Offset)
/// </summary>
public struct Vector3d
{
    public double x;
    public double y;
    public double z;

    public Vector3d(double _x, double _y, double _z)
    {
        x = _x;
        y = _y;
        z = _z;
    }
}
