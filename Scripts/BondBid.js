// Client script of the bond bid page (frmBondBidTransactionNew.aspx).

function GetKeyCode(e) {
    return e.which ? e.which : e.keyCode;
}

// Lets only digits (and control keys) through.
function Text_NumKeyPressIPO(e) {
    var nKey = GetKeyCode(e);
    return nKey < 32 || (nKey >= 48 && nKey <= 57);
}

// Letters and digits; with bAllowSpace 1, spaces too.
function Text_NumAlphaKeyPress(e, bAllowSpace) {
    var nKey = GetKeyCode(e);
    if (nKey < 32 || (nKey >= 48 && nKey <= 57) || (nKey >= 65 && nKey <= 90) || (nKey >= 97 && nKey <= 122)) {
        return true;
    }
    return bAllowSpace == 1 && nKey == 32;
}

// Sets the series' total label to bonds x face value.
function CalculateSeriesTotal(dFaceValue, sTxtId, sLblId) {
    var nBonds = parseInt(document.getElementById(sTxtId).value, 10);
    document.getElementById(sLblId).innerHTML = isNaN(nBonds) ? '0.0' : (nBonds * dFaceValue).toString();
}

function SetDisplay(sId, bShow) {
    var objElement = document.getElementById(sId);
    if (objElement) {
        objElement.style.display = bShow ? '' : 'none';
    }
}

function GetSelectedPaymentMode() {
    var objChequeMode = document.getElementById('rblPaymentMode_1');
    return objChequeMode && objChequeMode.checked ? '2' : '1';
}

// '2' (cheque) shows the cheque fields; '1' hides them and shows the available amount.
function PaymentModeChanged_bonds(sMode) {
    var bCheque = sMode == '2';
    var objWalkin = document.getElementById('hdnWalkinClient');
    var arrChequeFields = ['tdChequeNo', 'tdChequeNoData', 'tdChequeDate', 'tdChequeDateData', 'tdDrawnOnBank', 'tdDrawnOnBankdata'];
    for (var i = 0; i < arrChequeFields.length; i++) {
        SetDisplay(arrChequeFields[i], bCheque);
    }
    SetDisplay('tdTxtMICRNo', bCheque && objWalkin && objWalkin.value == 'Y');
    SetDisplay('tdLblAvailAmt', !bCheque);
    SetDisplay('tdAvailAmtIPO', !bCheque);
}

// Runs before the walk-in box posts back: keeps the walk-in flag in step with the box.
function ToggleWalkinClient() {
    var objWalkin = document.getElementById('chkWalkinClient');
    if (objWalkin) {
        document.getElementById('hdnWalkinClient').value = objWalkin.checked ? 'Y' : 'N';
    }
}

// Enables the client id box when a group is chosen, disables it for "Select".
function EnableClientTextBx() {
    var objGroup = document.getElementById('ClientIdSearchUC_ddlGroupId');
    var objClientId = document.getElementById('ClientIdSearchUC_txtClientId');
    if (objGroup && objClientId) {
        objClientId.disabled = objGroup.value == '';
    }
}
