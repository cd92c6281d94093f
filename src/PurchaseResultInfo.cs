/*
 * Serializable data holders for a purchase record and for the reply to a purchase verification
 * request.
 */
using System;

[Serializable]
public class PurchaseResultInfo
{
    public string productID;

    public string purchaseDate;

    public string transactionID;
}

[Serializable]
public class PurchaseVerifyResponseModel
{
    public int add_coin;

    public int coin;

    public string info;

    public bool noads;

    public string transactionID;
}
