/*
 * Lists the system settings as enum members, each carrying its default through a
 * System.ComponentModel DefaultValue attribute. The attribute is metadata only, so whatever reads
 * a default has to fetch it by reflection from the member's field and cast it to the type the
 * value was written with. Defaults mix strings, booleans and integers. Related settings sit side
 * by side, such as a prefix beside its format or an enable flag beside its limit.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;


namespace JsonDataClass
{
    /// <summary>
    /// Members take implicit integer values by position, with SystemLanguage as 0, so inserting or
    /// moving a member shifts the number of every member after it.
    /// </summary>
    public enum SystemParameter
    {
        /// <summary>
        /// The default's runtime type follows the literal: "en-GB" is a string, false a bool and
        /// 9999 an int, so unboxing a default as the wrong type throws.
        /// </summary>
        [DefaultValue("en-GB")]
        SystemLanguage,
        [DefaultValue(false)]
        HideWarehouseInventoryPalletTab,
        [DefaultValue(true)]
        ShowSearch,
        [DefaultValue(false)]
        EnableReprintCompleted,
        [DefaultValue(false)]
        Enable_POC_Posting,
        [DefaultValue(false)]
        ShowUserGuide,
        [DefaultValue(false)]
        GlobalSearchSelectList,
        [DefaultValue(true)]
        EnableSameUserLogin,
        [DefaultValue(false)]
        EnableUserConnectionLimit,
        /// <summary>
        /// Defaults to 9999, while EnableUserConnectionLimit just above defaults to false.
        /// </summary>
        [DefaultValue(9999)]
        MaxUserConnection,
        [DefaultValue(120)]
        ReplenishmentAlertIntervalMinutes,
        /// <summary>
        /// Prefix settings pair with a Format setting for receiving, order, picking, delivery
        /// order, warehouse order, warehouse picking, adjustment and discrepancy; disposal,
        /// write-off and stock count have a prefix only.
        /// </summary>
        [DefaultValue("RCV")]
        ReceivingPrefix,
        [DefaultValue("yyyyMMcccc")]
        ReceivingFormat,
        [DefaultValue(0)]
        ReceivingLabelRunningNo,
        [DefaultValue(true)]
        IsReceivingUploadGroupSameSku,
        [DefaultValue(true)]
        IsOrderUploadGroupSameSku,
        [DefaultValue(true)]
        IsPickingOrderUploadGroupSameSku,
        [DefaultValue(true)]
        IsTransferOrderUploadGroupSameSku,
        [DefaultValue("ORD")]
        OrderPrefix,
        [DefaultValue("yyyyMMcccc")]
        OrderFormat,
        /// <summary>
        /// Cancel-threshold defaults are not uniform: 3 here but -1 for delivery order, adjustment,
        /// disposal and write-off, so code reading them meets both positive and negative values.
        /// </summary>
        [DefaultValue(3)]
        OrderCancelThresholdDays,
        [DefaultValue("PCK")]
        PickingPrefix,
        [DefaultValue("yyyyMMcccc")]
        PickingFormat,
        [DefaultValue("DO")]
        DeliveryOrderPrefix,
        [DefaultValue("yyyyMMcccc")]
        DeliveryOrderFormat,
        [DefaultValue(-1)]
        DeliveryOrderCancelThresholdDays,
        [DefaultValue("WORD")]
        WarehouseOrderPrefix,
        [DefaultValue("yyyyMMcccc")]
        WarehouseOrderFormat,
        [DefaultValue("WPCK")]
        WarehousePickingPrefix,
        [DefaultValue("yyyyMMcccc")]
        WarehousePickingFormat,
        [DefaultValue(true)]
        EnableInterWarehouseIssuance,
        [DefaultValue(true)]
        EnableInterWarehouseReceiving,
        [DefaultValue(true)]
        EnableCancelInterWarehouseIssuance,
        [DefaultValue("ADJ")]
        AdjustmentPrefix,
        [DefaultValue("yyyyMMcccc")]
        AdjustmentFormat,
        [DefaultValue(-1)]
        AdjustmentCancelThresholdDays,
        [DefaultValue("DP")]
        DisposalPrefix,
        [DefaultValue(-1)]
        DisposalCancelThresholdDays,
        [DefaultValue("WRO")]
        WriteOffPrefix,
        [DefaultValue(-1)]
        WriteOffCancelThresholdDays,
        [DefaultValue("DCP")]
        DiscrepancyPrefix,
        /// <summary>
        /// The member is spelled DiscreapncyFormat, so lookups by name must use that exact
        /// spelling.
        /// </summary>
        [DefaultValue("yyyyMMcccc")]
        DiscreapncyFormat,
        [DefaultValue("STK")]
        StockCountPrefix,
        [DefaultValue(false)]
        EnableCreateNewUserButton,
        [DefaultValue(false)]
        EnableUploadNewUserTab,
        [DefaultValue(false)]
        EnableCustomDashboard,
        [DefaultValue("Standard")]
        DashboardType,
        [DefaultValue(2)]
        ReceivingKPIHours,
        [DefaultValue(2)]
        PutawayKPIHours,
        [DefaultValue(2)]
        PickingKPIHours,
        [DefaultValue(2)]
        IssuanceKPIHours,
        /// <summary>
        /// Green defaults to 80 and red to 20, keeping the green value above the red one.
        /// </summary>
        [DefaultValue(80)]
        ReplenishmentGreenPercent,
        [DefaultValue(20)]
        ReplenishmentRedPercent,
        [DefaultValue(2)]
        SOLSANODefaultLabelPrintCount,
        [DefaultValue(false)]
        Enable_Garvonia_Integration,
        [DefaultValue(0)]
        GarvoniaCustomLabelRunningNo,
        [DefaultValue(30)]
        GarvoniaWOApiRetryCount,
        [DefaultValue(false)]
        Enable_Ocean_Integration,
        [DefaultValue("INV")]
        DeliveryOrderInvoicePrefix,
        [DefaultValue(false)]
        IsPelvilix,
        [DefaultValue("po")]
        PelvilixNormalReceivingDocType,
        [DefaultValue("dodn")]
        PelvilixTransferReceivingDocType,
        [DefaultValue("pp")]
        PelvilixPickPackDocType,
        [DefaultValue(true)]
        EnableEditRepostQty,
        /// <summary>
        /// Integration retries default to 1 attempt with a 0 ms delay between them.
        /// </summary>
        [DefaultValue(1)]
        IntegrationRetryAttempt,
        [DefaultValue(0)]
        IntegrationRetryDelayMS,
        [DefaultValue("")]
        OAuth2TokenResponse,
        /// <summary>
        /// The default "4205" is a string literal, not an integer, so it is read back as a string.
        /// </summary>
        [DefaultValue("4205")]
        DorvanixZaloraWHCode,
        [DefaultValue("")]
        ValritoMonitorSessionId,
        [DefaultValue("")]
        ValritoSupplierId,
        [DefaultValue("")]
        ValritoPurchaseOrderType,
        [DefaultValue("")]
        ValritoOrderRowType,
        [DefaultValue("")]
        ValritoCustomerOrderTypeId,
        [DefaultValue("")]
        ValritoLastPartId,
        [DefaultValue("QCO")]
        PelvaToQCOrderPrefix,
        [DefaultValue(0)]
        RennotraUserLimit,
        [DefaultValue("MP")]
        MigrationPrefix,
        [DefaultValue("")]
        GarmenixErpSessionId,
        [DefaultValue(false)]
        EnableExcessPicking,
        [DefaultValue(false)]
        IsLannedor,
        [DefaultValue("")]
        LannedorMonitorSessionId,
        [DefaultValue("")]
        LannedorLastEntityChangeLogId,
        [DefaultValue("")]
        LannedorLastPartId,
        [DefaultValue(false)]
        EnableOutgoingInvInfoView,
        [DefaultValue(false)]
        EnableIncomingInvInfoView,
        [DefaultValue(false)]
        EnableRegradedSerialNo,
        [DefaultValue(false)]
        EnableRegradedItemMasterId,
        [DefaultValue(true)]
        AllowEdit,
        [DefaultValue(true)]
        EnableReceivingGenerateTab,
        [DefaultValue(true)]
        EnableReceivingCreateButton,
        [DefaultValue(true)]
        EnableReceivingUploadButton,
        [DefaultValue(true)]
        EnableReceivingReceivingButton,
        [DefaultValue(true)]
        NotRennotraHomeDashboard,
        [DefaultValue(false)]
        EnableUploadLineNumber,
        [DefaultValue(false)]
        EnableOrderSumDuplicateSKU,
        /// <summary>
        /// The trailing comma is legal, and appending new settings here leaves every existing
        /// member's integer value unchanged.
        /// </summary>
        [DefaultValue(false)]
        EnableAutoIssuance,



    }
}
