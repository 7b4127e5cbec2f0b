/// <summary>
/// A request's parameters, which implementers return as a single JSON string.
/// </summary>
public interface IReqParams
{
    string GetParamsJson();
}
