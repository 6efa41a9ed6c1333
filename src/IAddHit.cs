/// <summary>
/// Contract for objects that take an integer hit amount and return a bool result.
/// </summary>
public interface IAddHit {

	bool onAddHit (int n);

}
