namespace PribeVik.Common.Models.Responses;

/// <summary>
/// The answer of a service call: whether it succeeded, a message, and its result.
/// </summary>
public class Response<T>
{
    public bool IsSuccess { get; set; }
    public string? Message { get; set; }
    public T? Result { get; set; }
}
