/// <summary>
/// Plain record of a product's id, type, download link and purchase flag, printable through
/// ToString.
/// </summary>
[System.Serializable]

public class Product
{
    public string id;
    public string type;
    public string downloadLink;
	public bool isPurchased;

    public override string ToString()
    {
        return "ID:" + id + " type:" + type + " dl:" + downloadLink + " p:" + isPurchased;
    }
}
