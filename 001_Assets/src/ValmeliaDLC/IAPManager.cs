using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Store;

// The kinds of products the game sells (IAPType.All asks for every one).
public enum IAPType
{
	All,
	FullGame,
	Gold,
	PremiumItem
}

// A product as the store lists it: its store id, its price and its description, in the store's words.
public class IAPProduct
{
	public string productID;
	public string price;
	public string description;
}

// A product of the game's catalogue (XML/IAPProducts): the game's number for it (Id), its store id,
// its kind and what it gives (Value: the gold of a gold pack, the character or equipment id of a premium item).
public class ProductDetail
{
	[XmlAttribute]
	public string Id;
	[XmlAttribute]
	public string Identifier;
	[XmlAttribute]
	public IAPType Type;
	[XmlAttribute]
	public int Value;
	[XmlAttribute]
	public string Price;
	[XmlAttribute]
	public string Description;
}

// The root of XML/IAPProducts.
public class ProductDetailContainer
{
	[XmlArrayItem("Product")]
	public List<ProductDetail> productList = new List<ProductDetail>();
}

// The game's in-app purchases: its product catalogue and the platform store behind it
// (Store.PlatformStore). Results come back through the callbacks once the store answers.
public class IAPManager
{
	public static readonly IAPManager Instance = new IAPManager();

	private List<ProductDetail> catalogue;

	private List<ProductDetail> Catalogue
	{
		get
		{
			if (catalogue == null)
			{
				ProductDetailContainer container = XMLController.LoadByResources<ProductDetailContainer>("XML/IAPProducts");
				catalogue = container != null ? container.productList : new List<ProductDetail>();
			}
			return catalogue;
		}
	}

	public string Product_FullGame_ID
	{
		get
		{
			ProductDetail detail = Catalogue.Find(p => p.Type == IAPType.FullGame);
			return detail != null ? detail.Identifier : null;
		}
	}

	public string GetProductIdentifierById(int _id)
	{
		ProductDetail detail = Catalogue.Find(p => p.Id == _id.ToString());
		return detail != null ? detail.Identifier : null;
	}

	// The premium item (character or equipment) that gives this id.
	public string GetProductIdentifierByValue(int _value)
	{
		ProductDetail detail = Catalogue.Find(p => p.Type == IAPType.PremiumItem && p.Value == _value);
		return detail != null ? detail.Identifier : null;
	}

	public ProductDetail GetIAPProductDetail(string _productId)
	{
		return Catalogue.Find(p => p.Identifier == _productId);
	}

	public void GetIAPProductList(IAPType _type, Action<List<IAPProduct>> _onComplete, Action<string> _onFailed)
	{
		List<StoreProduct> asked = new List<StoreProduct>();
		foreach (ProductDetail detail in Catalogue)
		{
			if (_type == IAPType.All || detail.Type == _type)
				asked.Add(ToStore(detail));
		}
		PlatformStore.RequestProducts(asked, listed =>
		{
			if (_onComplete != null)
				_onComplete(listed.ConvertAll(ToProduct));
		}, _onFailed);
	}

	public void PurchaseProduct(string _productId, Action<IAPProduct> _onSuccess, Action<string> _onFailed)
	{
		PurchaseProduct(_productId, _onSuccess, _onFailed, _onFailed);
	}

	// Buys the catalogue's product _id; one bought before (and not a consumable) answers owned.
	public void PurchaseProduct(int _id, Action<IAPProduct> _onSuccess, Action<string> _onFailed, Action<string> _onOwned)
	{
		PurchaseProduct(GetProductIdentifierById(_id), _onSuccess, _onFailed, _onOwned);
	}

	private void PurchaseProduct(string _productId, Action<IAPProduct> _onSuccess, Action<string> _onFailed, Action<string> _onOwned)
	{
		ProductDetail detail = GetIAPProductDetail(_productId);
		if (detail == null)
		{
			if (_onFailed != null)
				_onFailed("Unknown product " + _productId);
			return;
		}
		PlatformStore.Purchase(ToStore(detail), paid =>
		{
			if (detail.Type == IAPType.Gold)
				PlatformStore.Consume(paid.productId);
			if (_onSuccess != null)
				_onSuccess(ToProduct(paid));
		}, _onFailed, _onOwned);
	}

	// Asks the store for the products of _productIds that were bought before.
	public void RestoreProduct(Action<IAPProduct> _onRestored, Action _onFinished, Action<string> _onFailed, string[] _productIds)
	{
		List<StoreProduct> asked = new List<StoreProduct>();
		foreach (string id in _productIds)
		{
			ProductDetail detail = GetIAPProductDetail(id);
			if (detail != null)
				asked.Add(ToStore(detail));
		}
		PlatformStore.Restore(asked, restored =>
		{
			if (_onRestored != null)
				_onRestored(ToProduct(restored));
		}, _onFinished, _onFailed);
	}

	private static StoreProduct ToStore(ProductDetail _detail)
	{
		return new StoreProduct { productId = _detail.Identifier, price = _detail.Price, description = _detail.Description };
	}

	private static IAPProduct ToProduct(StoreProduct _product)
	{
		return new IAPProduct { productID = _product.productId, price = _product.price, description = _product.description };
	}
}
