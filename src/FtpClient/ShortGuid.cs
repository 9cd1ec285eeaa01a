/*
 * Renders a random GUID as 22 Base64 characters, without padding and with '/' and '+' swapped.
 */
namespace Bralalor;

public class ShortGuid
{
    Guid guid = Guid.NewGuid();
    public static ShortGuid Create() => new();
    public string ToShortString() => Convert.ToBase64String(guid.ToByteArray())[..22].Replace('/', '_').Replace('+', '-');
}
