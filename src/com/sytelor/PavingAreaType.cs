/*
 * Lists the kinds of paving area; each member name must equal an area object's name, because areas
 * are parsed from their names.
 */
namespace com.sytelor {
    /// <summary>
    /// 铺贴区域的种类，与房间里区域物体的名字相同
    /// </summary>
    public enum PavingAreaType {
        Floor,
        Wall,
        Skirting,
        BackWall
    }
}
