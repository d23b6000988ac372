/*
 * Holds a company's account record; the constructor sets ids, levels and flags to -1, strings to
 * String.Empty and balance to 0, marking every field as unfilled.
 */
using System;

public class CompanyMessage
{
    public int id;
    public int companyLevel;
    public string idCode;
    public int regCode;
    public int checkFlag;

    public string companyName;
    public string shopLevel;
    public string companyLogo;
    public string email;
    public float balance;


    public CompanyMessage()
    {
        this.id = -1;
        this.companyLevel = -1;
        this.idCode = String.Empty;
        this.regCode = -1;
        this.companyName = String.Empty;
        this.shopLevel = String.Empty;
        this.companyLogo = String.Empty;
        this.email = String.Empty;
        this.balance = 0.00f;
        this.checkFlag = -1;
    }
}
