namespace FT.IPOBL
{
    /// <summary>
    /// The bonds of one series in a bid.
    /// </summary>
    public class BondsBidSeries
    {
        public int SeriesId { get; set; }
        public string SeriesName { get; set; }
        public int NoOfBonds { get; set; }
        public string BuyBackFacility { get; set; }
        public double SeriesTotalAmount { get; set; }
        public int RevisionNo { get; set; }
    }
}
