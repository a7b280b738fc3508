/// <summary>
/// Road environments and the transition pieces between them.
/// </summary>
public enum eRoadType
{
	campo = 0,
	bosque = 1,
	ciudad = 2,
	campo_bosque = 3,
	campo_ciudad = 4,
	bosque_campo = 5,
	bosque_ciudad = 6,
	ciudad_campo = 7,
	ciudad_bosque = 8
}
