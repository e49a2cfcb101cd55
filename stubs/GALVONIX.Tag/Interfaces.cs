// Stand-in for the studio's tag contracts: tags, numeric tags and structures with their display texts.
using GALVONIX.Common.BusinessObjects.Reference;

namespace GALVONIX.Tag.BusinessObjects.Interface
{
    public interface ITag
    {
        string Name { get; }
        ReferenceObject DisplayName { get; }
        ReferenceObject DisplayComment { get; }
    }

    public interface INum : ITag
    {
        double MinExtern { get; }
        double MaxExtern { get; }
        ReferenceObject TagUnit { get; }
    }

    public interface IStruct
    {
        string Name { get; }
        ReferenceObject DisplayName { get; }
        ReferenceObject DisplayComment { get; }
    }
}
