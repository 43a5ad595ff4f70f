/*
 * Lists the kinds of stock transaction, from receiving and picking through cancellations,
 * migrations and conversions, as one flat enum with no explicit values.
 */
using System.Runtime;

namespace JsonDataClass
{
    /// <summary>
    /// Members number implicitly from Receiving as 0, so Picking is 2 and QuarantineConversion is
    /// 65; inserting a member anywhere but the end shifts the numbers after it.
    /// </summary>
    public enum TransactionType
    {
        Receiving,
        TransferReceiving,
        Picking,
        Packing,
        Palletization,
        DePalletization,
        Merge,
        Split,
        StockTake,
        Disposal,
        Writeoff,
        WebWriteOff,
        Issuance,
        Discrepancy,
        QualityCheck,
        MarkSold,
        SalesReturn,
        Putaway,
        Missing,
        /// <summary>
        /// Cancellation kinds are spread through the list rather than grouped, for example
        /// CancelOrder here and ReceivingCancellation further down.
        /// </summary>
        CancelOrder,
        CancelWriteOff,
        CancelDisposal,
        PcrCsr,
        Custom,
        Adjustment,
        CancelAdjustment,
        AdhocPairing,
        VendorReturn,
        CustomerReturn,
        Register,
        Pairing,
        FreePairing,
        StockCountAdjustment,
        CloseReceiving,
        CloseTransferReceiving,
        BarcodeReceive,
        BarcodePicking,
        ClosePickPack,
        Reserved,
        Unreserved,
        Unpick,
        UnPair,
        TransferPairing,
        TransferPicking,
        Misc,
        Reservation,
        TransferPutaway,
        ReceivingAmendment,
        SkuConversion,
        Migration,
        ContainerMigration,
        WebMigration,
        CancelTransferReceiving,
        CancelIssuance,
        Swap,
        EcommSalesReturn,
        ReceivingCancellation,
        IssuanceCancellation,
        DeliveryOrderCancellation,
        PickingCancellation,
        DiscrepancyAutoIssuance,
        DiscrepancyAutoReceiving,
        EcommUnpick,
        DorvanixCancelReceiving,
        UomConversion,
        QuarantineConversion
    }
}
