using UnityEngine;
using System;
using System.Collections.Generic;

public enum IAPType
{
	All,
	FullGame,
	Gold,
	PremiumItem
}

// A product as the store lists it.
public class IAPProduct
{
	public string productID;
	public string price;
	public string description;
}

// A product of the game's catalogue: its store id, kind and what it gives.
public class ProductDetail
{
	public string Id;
	public IAPType Type;
	public int Value;
}

// The game's in-app purchases: its product catalogue and the platform store behind it.
public class IAPManager
{
	public static readonly IAPManager Instance = new IAPManager();

	public string Product_FullGame_ID
	{
		get { throw new NotImplementedException(); }
	}

	public string GetProductIdentifierById(int _id)
	{
		throw new NotImplementedException();
	}

	public string GetProductIdentifierByValue(int _value)
	{
		throw new NotImplementedException();
	}

	public ProductDetail GetIAPProductDetail(string _productId)
	{
		throw new NotImplementedException();
	}

	public void GetIAPProductList(IAPType _type, Action<List<IAPProduct>> _onComplete, Action<string> _onFailed)
	{
		throw new NotImplementedException();
	}

	public void PurchaseProduct(string _productId, Action<IAPProduct> _onSuccess, Action<string> _onFailed)
	{
		throw new NotImplementedException();
	}

	public void PurchaseProduct(int _id, Action<IAPProduct> _onSuccess, Action<string> _onFailed, Action<string> _onOwned)
	{
		throw new NotImplementedException();
	}

	public void RestoreProduct(Action<IAPProduct> _onRestored, Action _onFinished, Action<string> _onFailed, string[] _productIds)
	{
		throw new NotImplementedException();
	}
}
