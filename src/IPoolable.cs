/// <summary>
/// Contract: a settable guid string plus Create, Activate, DeActivate and Remove calls.
/// </summary>
public interface IPoolable
{
    string guid { get; set; }

    void Create();

    void Activate();

    void DeActivate();

    void Remove();
}
