/// <summary>
/// Declares a pair of parameterless hooks, Spawned and Despawned, for implementers.
/// </summary>
public interface IPoolableComponent
{
    void Spawned();
    void Despawned();
}
