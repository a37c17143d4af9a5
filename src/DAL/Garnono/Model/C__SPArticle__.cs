namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    
    public partial class C__SPArticle__
    {
        /// <summary>
        /// Entity class for one item line of a C__SPFactor__. It links that line to a
        /// C__Merchandise__, a C__StockRoom__ and the parent factor through navigation properties.
        /// Amount, UnitPrice, AuxAmount, Remainder, VTax, VCharge and Percentage are non-nullable
        /// doubles that default to 0. Totals such as ATotal and ACTotal are stored values, not
        /// computed ones: changing Amount or UnitPrice does not update them.
        /// </summary>
        public int Id { get; set; }
        public int AId { get; set; }
        public int SPId { get; set; }
        public int MerchandiseId { get; set; }
        /// <summary>
        /// The quantities and prices here are doubles, so they carry binary rounding: 0.1 + 0.2
        /// gives 0.30000000000000004. C__Article__ uses decimal, so converting needs an explicit
        /// cast and equality checks need a tolerance.
        /// </summary>
        public double Amount { get; set; }
        public int StockRoomId { get; set; }
        public Nullable<int> TCode { get; set; }
        public short UnitId { get; set; }
        public double UnitPrice { get; set; }
        public double AuxAmount { get; set; }
        public Nullable<int> ACC { get; set; }
        public Nullable<int> AB0 { get; set; }
        public Nullable<int> AB1 { get; set; }
        public Nullable<int> AB2 { get; set; }
        public Nullable<int> AB3 { get; set; }
        public Nullable<int> AB4 { get; set; }
        public Nullable<int> AB5 { get; set; }
        public string SPADesc { get; set; }
        public Nullable<double> CurrencyVal { get; set; }
        public Nullable<int> CurrencyId { get; set; }
        public Nullable<double> CRate { get; set; }
        public Nullable<int> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
        /// <summary>
        /// Remainder cannot be null, so a line whose remainder was never set reads as 0 and not as
        /// unknown.
        /// </summary>
        public double Remainder { get; set; }
        public Nullable<double> RCVal { get; set; }
        public double VTax { get; set; }
        public double VCharge { get; set; }
        public double Percentage { get; set; }
        public Nullable<int> LiquidDays { get; set; }
        public Nullable<short> Guarantee { get; set; }
        public Nullable<int> MId { get; set; }
        public Nullable<int> ScheduleId { get; set; }
        public short FPId { get; set; }
        /// <summary>
        /// ATotal and ACTotal are nullable and are never derived from Amount × UnitPrice in this
        /// class. Whatever writes the line must keep them consistent.
        /// </summary>
        public Nullable<double> ATotal { get; set; }
        public Nullable<double> ACTotal { get; set; }
        public Nullable<int> AuxUnit { get; set; }
    
        public virtual C__Merchandise__ C__Merchandise__ { get; set; }
        public virtual C__SPFactor__ C__SPFactor__ { get; set; }
        public virtual C__StockRoom__ C__StockRoom__ { get; set; }
    }
}
