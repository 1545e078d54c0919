using System;

/// <summary>
/// A named ordering kept under the key that keyProvider gives; a provider returning today's date
/// gives each day its own ordering.
/// </summary>
public class OrderPreference
{
    private Func<string> keyProvider;
    private string name;

    public OrderPreference(Func<string> keyProvider, string name)
    {
        this.keyProvider = keyProvider;
        this.name = name;
    }
}
