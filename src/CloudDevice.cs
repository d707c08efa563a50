/// <summary>
/// Serializable device record whose push flag starts enabled and whose cloud id can only be set
/// from inside the class.
/// </summary>
public class CloudDevice 
{
    public CloudDevice()
    {
        this.PushEnabled = true;
    }

    [JsonSerializable("_id")]
    public string CloudId { get; private set; }

    [JsonSerializable("pushEnabled")]
    public bool PushEnabled { get; set; }

}
