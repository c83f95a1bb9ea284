/*
 * Builds a catalog of Product objects from fixed id/type pairs and records purchases in the
 * PlayerPrefs key "Purchased Products" as a comma-separated string of id,type pairs. Awake creates
 * the empty catalog; startPurchaser or GetListOfItems fills it and sets the flag that IsDone
 * reports. Purchase methods update both catalog entries and the stored string, and Save and Load
 * move raw bytes to and from files under Application.persistentDataPath.
 */
using System;
using UnityEngine;
using System.IO;
using Array = UnityScript.Lang.Array;

[Serializable] 
public class DownloadPurchaser : MonoBehaviour{
	WWW myWeb;
	/// <summary>
	/// Read two entries at a time: an id at each even index and its type right after it, giving
	/// twenty products.
	/// </summary>
	private string[] dlc = new string[] {
		"noAdsBeerPongFree", "none",
		"unlockAllTables", "none",
		"hotTable1", "table",
		"hotTable2", "table",
		"halloweenTable1", "table",
		"halloweenTable2", "table",
		"halloweenTable3", "table",
		"hotTable3", "table",
		"hotTable4", "table",
		"carTable1", "table",
		"christmasTable", "table",
		"christmasTable2", "table",
		"sharkTable", "table",
		"neonTable", "table",
		"soccerTable","table",
		"basketballTable", "table",
		"footballTable", "table",
		"bounceMasterTable", "table",
		"fireTable", "table",
		
		"unlockAllCharacters","character"
	};

	private Array products;
	/// <summary>
	/// Start clears this; the fill methods set it once the catalog is built.
	/// </summary>
	private bool isDone = false;
	private bool downloading = false;
	private WebController webController;
	
	public void Awake() {
		products = new Array();
		// PurchaseItem2 calls checkBanner through this reference.
		webController = (WebController)GameObject.Find("WebControl").GetComponent(typeof(WebController));
	}
	
	public void Start() {
		isDone = false;
	}
	
	/// <summary>
	/// Appends without clearing products, so a second call repeats every entry; startPurchaser
	/// starts from an empty Array instead.
	/// </summary>
	public void GetListOfItems() {
		for (int i = 0; i < dlc.Length; i=i+2)
		{
			var product = new Product();
			product.id = dlc[i];
			product.type = dlc[i+1];
			// For example, id sharkTable gives the link "Tables/sharkTable".
			product.downloadLink = "Tables/" + product.id;
			product.isPurchased = IsPurchased(product);
			products.Push(product);
		}
		isDone = true;
	}
	
	public int GetNumberOfProducts() {
		return products.length;
	}
	
	public Product GetProduct(int number) {
		// Out-of-range indexes give null rather than an error.
		if(number < products.length && number >= 0) {
			return products[number] as Product;
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Consumes one id,type pair per pass: for "hotTable1,table,fireTable,table," the first pass
	/// takes hotTable1 and leaves "fireTable,table,". Only ids are compared, and a missing key
	/// means nothing is purchased.
	/// </summary>
	public bool IsPurchased(Product product) {
		if (PlayerPrefs.HasKey("Purchased Products")) {
			var items = PlayerPrefs.GetString("Purchased Products");
			while (items.IndexOf(',') >= 0)
			{
				var id = items.Substring(0, items.IndexOf(','));
				items = items.Substring(items.IndexOf(',')+1);
				var type = items.Substring(items.IndexOf(',')+1);
				items = items.Substring(items.IndexOf(',')+1);
				if (id == product.id) {
					return true;
				}
			}
			return false;
		} else {
			return false;
		}
	}

	public void startPurchaser() {
		products = new Array();

		for (int i = 0; i < dlc.Length; i=i+2)
		{
			var product = new Product();
			product.id = dlc[i];
			product.type = dlc[i+1];
			product.downloadLink = "Tables/" + product.id;
			product.isPurchased = IsPurchased(product);
			products.Push(product);
		}

		isDone = true;
	}
	
	public bool IsDone() {
		return isDone;
	}
	
	
	
	public Array GetBuyableProducts() {
		return products;    
	}
	
	/// <summary>
	/// Returns copies, so changing a result leaves the catalog unchanged.
	/// </summary>
	public Array GetBuyableProductsOfType(string type) {

		Array purchasableProducts = new Array();
		Debug.Log("Hello" + type +" kk "+ products.length);
			for (int i = 0; i < products.length; i++) {
				var product = products[i] as Product;
				if(product.type == type) {
					var prod = new Product();
					prod.id = product.id;
					prod.type = product.type;
					prod.downloadLink = product.downloadLink;
					prod.isPurchased = product.isPurchased;
					Debug.Log("----->" + " "+prod);
					purchasableProducts.Push(prod);
				}
			}
		return purchasableProducts;
	}
	
	/// <summary>
	/// Linear search by id returning the catalog object itself, or null.
	/// </summary>
	public Product GetProduct(string purchaseId) {
		for (int i = 0; i < products.length; i++) {
			var product = products[i] as Product;
			if(product.id == purchaseId) {
				return product;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Marks the match purchased and appends "id,type," to the stored string, skipping an already
	/// purchased product; with no stored string, the pair starts one.
	/// </summary>
	public void PurchaseItem(string purchaseId) {
		Debug.Log("OPENED KEY");
		if (PlayerPrefs.HasKey("Purchased Products")) {
			var items = PlayerPrefs.GetString("Purchased Products");
			for (int i = 0; i < products.length; i++) {
				var product = products[i] as Product;
				Debug.Log("Checking Ids");
				if(product != null && product.id == purchaseId) {
					if(!product.isPurchased) {
					product.isPurchased = true;
					products[i] = product;
							PlayerPrefs.SetString("Purchased Products", items + product.id + "," + product.type + ",");
							break;
					} else {
						Debug.Log("already purchased as product no need to add again to playerPrefs");
					}
				}
				
			}
		} else {
			for (int i = 0; i < products.length; i++) {
				var product = products[i] as Product;
					Debug.Log("Checking Id if equal->" + product.id + " = "+ purchaseId);
				if(product != null && product.id == purchaseId) {
					product.isPurchased = true;
					products[i] = product;
					PlayerPrefs.SetString("Purchased Products", product.id + "," + product.type + ",");
					break;
				}
			}
		}

	}

	/// <summary>
	/// Always appends noAdsBeerPongFree,none, whatever purchaseId is, then calls checkBanner; with
	/// an existing string it writes only when purchaseId matches a catalog id.
	/// </summary>
	public void PurchaseItem2(string purchaseId) {
		Debug.Log("OPENED KEY");
		if (PlayerPrefs.HasKey("Purchased Products")) {
			var items = PlayerPrefs.GetString("Purchased Products");
			for (int i = 0; i < products.length; i++) {
				var product = products[i] as Product;
				Debug.Log("Checking Ids");
				if(product != null && product.id == purchaseId) {
					product.isPurchased = true;
					products[i] = product;
					PlayerPrefs.SetString("Purchased Products", items + "noAdsBeerPongFree" + ",none,");
					webController.checkBanner();
					break;
				}
				
			}
		} else {
			PlayerPrefs.SetString("Purchased Products", "noAdsBeerPongFree" + ",none,");
			webController.checkBanner();
		}
		
	}
	
	/// <summary>
	/// Returns textures rather than products: each pass loads a file from persistentDataPath, and
	/// LoadImage resizes the 188 by 512 texture to the image.
	/// </summary>
	public Array GetPurchasedProducts() {
		if (PlayerPrefs.HasKey("Purchased Products")) {
			var items = PlayerPrefs.GetString("Purchased Products");

			Array purchasedProducts = new Array();
			while (items.IndexOf(',') > 0)
			{
				var product = new Product();
				product.id = items.Substring(0, items.IndexOf(',') - 1);
				items = items.Substring(items.IndexOf(',')+1);
				 
				
				byte[] texBytes = null;
				texBytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + product.id);
				
				Texture2D tex = new Texture2D(188, 512);
				tex.LoadImage(texBytes);
				
				purchasedProducts.Push(tex);
			}
			return purchasedProducts;
		} else {
			return new Array();
		}
		
	}
	
	/// <summary>
	/// File.WriteAllBytes overwrites any existing file of that name.
	/// </summary>
	public void Save( string fileName, byte[] bytes ) {
		File.WriteAllBytes( Application.persistentDataPath + "/" + fileName, bytes );
		Debug.Log("Writing to disk: " + fileName);
	}
	
	/// <summary>
	/// ReadAllBytes throws when the file does not exist.
	/// </summary>
	public byte[] Load(string fileName) {
		byte[] bytes = null;
		bytes = File.ReadAllBytes( Application.persistentDataPath + "/" + fileName );
		return bytes;
	}
}
