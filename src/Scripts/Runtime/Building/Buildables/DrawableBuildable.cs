/*
 * Structure buildable subtype that adds no behaviour of its own.
 */
namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class DrawableBuildable : StructureBuildable
    {
        
    }
}
