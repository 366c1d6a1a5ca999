namespace DalveRo;

/// <summary>
/// Where logix finds the controller; the caller sets both fields before calling logix.
/// </summary>
public static class LogixKeys
{
    // Dirección del controlador
    public static string __ip__;
    // Ruta hasta su CPU, por ejemplo "1,0"
    public static string __path__;
}
