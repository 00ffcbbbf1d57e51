/// <summary>
/// A level object configured by the attribute text of its map entry.
/// </summary>
public interface IAttributeObject
{
    void SetAttribute(string pAttribute);
}
