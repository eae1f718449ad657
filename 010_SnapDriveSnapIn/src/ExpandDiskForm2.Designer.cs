using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    public partial class ExpandDiskForm2 : DevExpress.XtraEditors.XtraForm
    {
        // Index of the DataUnitCombo item that corresponds to a data unit measured in MB
        private const int s_DataUnitSelectionIndex_MB = 0;

        // Index of the DataUnitCombo item that corresponds to a data unit measured in GB
        private const int s_DataUnitSelectionIndex_GB = 1;

        // Index of the DataUnitCombo item that corresponds to a data unit measured in TB
        private const int s_DataUnitSelectionIndex_TB = 2;

        // Number of bytes in one megabyte
        private const int s_NumberOfBytesInMB = (int)1048576;

        // Number of bytes in one gigabyte
        private const int s_NumberOfBytesInGB = (int)1073741824;

        private double dCurrentSize;
        private double dSpinEditValue;
        private double dMaximumSize;
        private double dMinimumSize;
        private bool bShrinkDisk;
        private int m_LastSelectedDataUnitIndex = -1;

        private SDManagedInterfaces.SnapDriveServer m_snapDriveServer;
        private SDManagedInterfaces.VDExpandInfo m_vdExpandInfo;
        private SDManagedInterfaces.VDShrinkInfo m_vdShrinkInfo;

        // State variable to track if the event handlers have been installed
        private bool m_EvtHandlersInstalled;

        // The caller can query this value after this UI is closed to retrieve the
        // disk expansion/shrinking amount selected by the user. The resizing operation
        // actually takes place in the caller.
        private double m_DiskExpandShrinkSizeInMB;

        // Public accessor to disk expand/shrink size
        public double DiskExpandShrinkSizeInMegabytes
        {
            get { return m_DiskExpandShrinkSizeInMB; }
        }

        public string SnapShotName
        {
            get { return SnapShotText1.Text.ToString(); }
        }

        public bool SnapShotChecked
        {
            get { return SnapShotCheck1.Checked; }
        }

        // if shrink is not allowed disk might not have enough free block space.
        // the minumum size will not indicate if the current disk can be reduced at all. so this will indicate in the error message 
        // one of the messages to the user: EXPAND/SHRINKSIZE_EXCEEEDED, EXPAND/SHRINKOPERATION or SHRINKNOTSUPPPORTED
        // this function sets up the context so the correct error message is displayed
        // Constructor
        public ExpandDiskForm2(SDManagedInterfaces.SnapDriveServer snapDriveServer,
                               SDManagedInterfaces.VDExpandInfo vdExpandInfo,
                               SDManagedInterfaces.VDShrinkInfo vdShrinkInfo,
                               bool bShrinkDisk)
        {
            // Preconditions
            RuntimeCheck.CheckCondition(snapDriveServer != null,
                SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_EXPANDDI_INVALID_186"));
            RuntimeCheck.CheckCondition(vdExpandInfo != null,
                SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_EXPANDDI_INVALID_187"));
            if (bShrinkDisk)
            {
                RuntimeCheck.CheckCondition(vdShrinkInfo != null,
                    SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_EXPANDDI_INVALID_188"));

                m_snapDriveServer = snapDriveServer;
                m_vdExpandInfo = vdExpandInfo;
                m_vdShrinkInfo = vdShrinkInfo;
                this.bShrinkDisk = bShrinkDisk;
                // Ignore the value from the VDExpandInfo object since there will not be
                // any expansion if VD is shrinking.
                m_vdExpandInfo.uiMaxNoSnapExpSize = 0;
                m_vdExpandInfo.uiMaxSnapExpSize = 0;
            }
            else
            {
                m_snapDriveServer = snapDriveServer;
                m_vdShrinkInfo = new SDManagedInterfaces.VDShrinkInfo();
                m_vdExpandInfo = vdExpandInfo;

                m_vdShrinkInfo.uiNumberOfReclaimableBytes = m_vdShrinkInfo.uiMinShrinkSize = 0;
                m_vdShrinkInfo.bShrinkSupported = true;
            }

            InitializeComponent();

            LoadDataInUIControls();
        }

        private void LoadDataInUIControls()
        {
            // If the VD is being shrinked, MaxSnapExpSize is useless, so disable
            // the snap usage checkbox.
            if (bShrinkDisk)
            {
                SnapReserveUsageCheck.Enabled = false;
            }

            if (SnapShotCheck1.Checked == false)
            {
                SnapShotText1.Enabled = false;
            }

            UpdateDisplayFormatForResizeSpinControl();
            LoadDataUnitCombo();
            LoadDiskResizeSpinControl();
            LoadInformationLabels();

            UpdateResizeSliderControl();
        }

        protected override void OnLoad(EventArgs ea)
        {
            base.OnLoad(ea);
            InstallEventHandlers();
        }

        private void InstallEventHandlers()
        {
            DiskReSizeSpinEdit.EditValueChanged += new EventHandler(this.DiskReSizeSpinEdit_EditValueChanged);
            ShrinkSizePanel.SizeChanged += new System.EventHandler(this.ShrinkSizePanel_SizeChanged);

            m_EvtHandlersInstalled = true;
        }

        private void UpdateDisplayFormatForResizeSpinControl()
        {
            DiskReSizeSpinEdit.Properties.EditMask = DiskSizeFormatter.EditMaskString;
            DiskReSizeSpinEdit.Properties.DisplayFormat.FormatString = DiskSizeFormatter.DisplayFormatString;
        }

        private void LoadDiskResizeSpinControl()
        {
            // Fill the resize spin control with information current disk size in the current unit
            double currentSize = (m_vdExpandInfo.uiDiskSize * s_NumberOfBytesInMB) / (GetNumberOfBytesInCurrentDataUnit());
            SetDiskResizeValueWithoutFiringValueChangedEvent(
                new System.Decimal(currentSize));
        }

        private void LoadDataUnitCombo()
        {
            int previousSelectionIndex = DataUnitCombo.SelectedIndex;

            // The first item of the combo does not depend on the maximum or minimum disk size.
            DataUnitCombo.Properties.Items.Clear();
            int newSelectionIndex = s_DataUnitSelectionIndex_MB;
            DataUnitCombo.Properties.Items.Add(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_DATA_UNIT_MB));

            double maxDiskSize = GetMaximumTotalDiskSizeInMB();
            double mindiskSize = GetMinimumTotalDiskSizeInMB();

            // Expand the items in the combo only if the sizes are significant to show in higher data units.
            // For example, if the maximum size is just 3000 MB, we don't need to display options for GB
            // and TB.
            if ((maxDiskSize / 1024) >= 1)
            {
                DataUnitCombo.Properties.Items.Add(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_DATA_UNIT_GB));

                if ((mindiskSize / 1024) >= 1)
                {
                    newSelectionIndex = s_DataUnitSelectionIndex_GB;
                }
            }

            if ((maxDiskSize / (1024 * 1024)) >= 1)
            {
                if ((mindiskSize / (1024 * 1024)) >= 1)
                {
                    newSelectionIndex = s_DataUnitSelectionIndex_TB;
                }

                DataUnitCombo.Properties.Items.Add(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_DATA_UNIT_TB));
            }

            // Keep the previous selection only when it is still in range.

            if (previousSelectionIndex != -1 && previousSelectionIndex < DataUnitCombo.Properties.Items.Count)
            {
                DataUnitCombo.SelectedIndex = previousSelectionIndex;
            }
            else
            {
                DataUnitCombo.SelectedIndex = newSelectionIndex;
            }
        }

        private void LoadInformationLabels()
        {
            System.Text.StringBuilder valAsString = new System.Text.StringBuilder();

            // populate current size
            dCurrentSize = (m_vdExpandInfo.uiDiskSize * s_NumberOfBytesInMB) / (GetNumberOfBytesInCurrentDataUnit());
            valAsString.Append(DiskSizeFormatter.StringifyDiskSize(dCurrentSize)).Append(" ").Append(DataUnitCombo.SelectedItem);
            CurrentSizeValueLabel.Text = valAsString.ToString();
            valAsString.Remove(0, valAsString.Length);

            // populate minimum size
            dMinimumSize = (m_vdExpandInfo.uiDiskSize - m_vdShrinkInfo.uiNumberOfReclaimableBytes) * s_NumberOfBytesInMB / (GetNumberOfBytesInCurrentDataUnit());
            valAsString.Append(DiskSizeFormatter.StringifyDiskSize(dMinimumSize)).Append(" ").Append(DataUnitCombo.SelectedItem);
            MinimumSizeValueLabel.Text = valAsString.ToString();
            valAsString.Remove(0, valAsString.Length);

            // populate maximum size
            dMaximumSize = (GetMaximumTotalDiskSizeInMB()) * s_NumberOfBytesInMB / (GetNumberOfBytesInCurrentDataUnit());
            valAsString.Append(DiskSizeFormatter.StringifyDiskSize(dMaximumSize)).Append(" ").Append(DataUnitCombo.SelectedItem);
            MaximumSizeValueLabel.Text = valAsString.ToString();

            dSpinEditValue = (double)(decimal)(DiskReSizeSpinEdit.Value);
        }

        // Get the maximum size by which thids disk can be expanded.
        // We need to consider whether the user wants to use the snap reserve space
        // or not. If the snap usage space is to be reserved, maximum disk size should
        // be capped accordingly.
        private double GetMaximumDiskExpansionSizeInMB()
        {
            double maxDiskExpansionSize = 0;

            if (SnapReserveUsageCheck.Checked == false)
            {
                maxDiskExpansionSize = m_vdExpandInfo.uiMaxNoSnapExpSize;
            }
            else
            {
                maxDiskExpansionSize = m_vdExpandInfo.uiMaxSnapExpSize;
            }

            return maxDiskExpansionSize;
        }

        // Get the maximum size allowed for this VD, taking all the considerations into
        // account -- the disk's current size, the snap reserve space used percentage, etc.
        private double GetMaximumTotalDiskSizeInMB()
        {
            return (m_vdExpandInfo.uiDiskSize + GetMaximumDiskExpansionSizeInMB());
        }

        // Get the minimum size allowed for this VD.
        // Minimum disk size = disk's current size - disk's reclaimable size.
        private double GetMinimumTotalDiskSizeInMB()
        {
            return (m_vdExpandInfo.uiDiskSize - m_vdShrinkInfo.uiNumberOfReclaimableBytes);
        }

        // Convenience method to get the number of bytes in the data unit that is currently
        // selected on the dialog
        private double GetNumberOfBytesInCurrentDataUnit()
        {
            return GetNumberOfBytesInDataUnit(DataUnitCombo.SelectedIndex);
        }

        // Get the number of bytes in the data unit indicated by dataUnitIndex.
        private double GetNumberOfBytesInDataUnit(int dataUnitIndex)
        {
            // Value of 1024 is converted to double implicitly. So the result will be a double.
            return Math.Pow(1024, dataUnitIndex) * s_NumberOfBytesInMB;
        }

        // Get the maximum disk size in the currently selected data unit.
        private double GetMaximumDiskSizeInCurrentDataUnit()
        {
            return (GetMaximumTotalDiskSizeInMB()) * s_NumberOfBytesInMB / (GetNumberOfBytesInCurrentDataUnit());
        }

            // Get the minimum disk size in the currently selected data unit.
        private double GetMinimumDiskSizeInCurrentDataUnit()
        {
            return (GetMinimumTotalDiskSizeInMB()) * s_NumberOfBytesInMB / (GetNumberOfBytesInCurrentDataUnit());
        }

        private void DiskReSizeSpinEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            UpdateResizeSliderControl();
        }

        private void ShrinkSizePanel_SizeChanged(object sender, System.EventArgs e)
        {
            UpdateResizeSpinControl();
            UpdateSliderControlToolTip();
        }

        private void SnapReserveUsageCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            EnsureResizeSpinValueRange();
            LoadDataUnitCombo();
            LoadInformationLabels();
            UpdateResizeSliderControl();
            DiskReSizeSpinEdit.DoValidate();
        }

        private void DataUnitCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_LastSelectedDataUnitIndex != -1)
            {
                UpdateResizeValueAfterAdjustingDataUnit();
            }

            LoadInformationLabels();
            UpdateResizeSliderControl();

            m_LastSelectedDataUnitIndex = DataUnitCombo.SelectedIndex;
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            if (Math.Round(dCurrentSize, DiskSizeFormatter.DecimalPlaces) == (double)(decimal)(DiskReSizeSpinEdit.Value))
            {
                m_DiskExpandShrinkSizeInMB = 0;
                return;
            }
            GaldaLor.SnapManager.LogUtility.WriteLog("dCurrentsize  " + dCurrentSize.ToString() + " diskresizespinedit.value  " + DiskReSizeSpinEdit.Value.ToString());
            if (Math.Round(dMaximumSize, DiskSizeFormatter.DecimalPlaces) == (double)(decimal)(DiskReSizeSpinEdit.Value))
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("getmaxdiskexpsize " + GetMaximumDiskExpansionSizeInMB().ToString());
                Debug.Assert(GetMaximumTotalDiskSizeInMB() >= m_vdExpandInfo.uiDiskSize);
                m_DiskExpandShrinkSizeInMB = GetMaximumTotalDiskSizeInMB() - m_vdExpandInfo.uiDiskSize;
            }
            else
            {
                m_DiskExpandShrinkSizeInMB = ((GetNumberOfBytesInCurrentDataUnit()) * (double)(decimal)(DiskReSizeSpinEdit.Value) / s_NumberOfBytesInMB) -
                                         m_vdExpandInfo.uiDiskSize;
            }
            GaldaLor.SnapManager.LogUtility.WriteLog("m_DiskExpandShrinkSizeInMB = " + m_DiskExpandShrinkSizeInMB.ToString() +
                 " m_vdExpandInfo.uiDiskSize = %s" + m_vdExpandInfo.uiDiskSize.ToString());
            // If the user is shrinking the drive but not to the calculated max shrink size,
            // using m_vdExpandInfo.uiDiskSize - m_DiskExpandShrinkSizeInMB could introduce roundup
            // error
            if (m_DiskExpandShrinkSizeInMB < -(long)(m_vdShrinkInfo.uiNumberOfReclaimableBytes))
                m_DiskExpandShrinkSizeInMB = -(long)(m_vdShrinkInfo.uiNumberOfReclaimableBytes);
            // If the user is expanding the drive but not to the calculated max expansion size,
            // using m_vdExpandInfo.uiDiskSize + m_DiskExpandShrinkSizeInMB could introduce roundup
            // error.
            else if (m_DiskExpandShrinkSizeInMB > GetMaximumDiskExpansionSizeInMB())
                m_DiskExpandShrinkSizeInMB = GetMaximumDiskExpansionSizeInMB();
        }


        private void helpButton_Click(System.Object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, HelpConstants.GetHelpPathName(), HelpNavigator.Topic, HelpConstants.IDS_EXPAND_VLD_TOPIC);
        }

        private void DiskReSizeSpinEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double resizeSpinValue = (double)(decimal)(DiskReSizeSpinEdit.Value);

            GaldaLor.SnapManager.LogUtility.WriteLog("DiskReSizeSpinEdit_Validating: DiskReSizeSpinEdit.Value = " + DiskReSizeSpinEdit.Value);
            GaldaLor.SnapManager.LogUtility.WriteLog("DiskReSizeSpinEdit_Validating: GetMaximumDiskSizeInCurrentDataUnit() = " + GetMaximumDiskSizeInCurrentDataUnit());
            GaldaLor.SnapManager.LogUtility.WriteLog("DiskReSizeSpinEdit_Validating: GetMinimumDiskSizeInCurrentDataUnit() = " + GetMinimumDiskSizeInCurrentDataUnit());

            if (resizeSpinValue > Math.Round(GetMaximumDiskSizeInCurrentDataUnit(), DiskSizeFormatter.DecimalPlaces))
            {
                if (!bShrinkDisk)
                {
                    ErrorProvider.SetError(DiskReSizeSpinEdit, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_ERR_EXPAND_SIZE_EXCEEDED), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.Cancel = true;
                }
                else
                {
                    ErrorProvider.SetError(DiskReSizeSpinEdit, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_ERR_SHRINK_OPERATION), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.Cancel = true;
                }
            }
            else if (resizeSpinValue < Math.Round(GetMinimumDiskSizeInCurrentDataUnit(), DiskSizeFormatter.DecimalPlaces))
            {
                if (m_vdShrinkInfo.bShrinkSupported && !bShrinkDisk)
                {
                    ErrorProvider.SetError(DiskReSizeSpinEdit, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_ERR_EXPAND_OPERATION), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.Cancel = true;
                }
                else if (m_vdShrinkInfo.bShrinkSupported && bShrinkDisk)
                {
                    ErrorProvider.SetError(DiskReSizeSpinEdit, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_ERR_SHRINK_SIZE_EXCEEDED), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.Cancel = true;
                }
                else
                {
                    ErrorProvider.SetError(DiskReSizeSpinEdit, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_ERR_SHRINK_NOT_SUPPORTED), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.Cancel = true;
                }
            }
        }

        private void DiskReSizeSpinEdit_Validated(object sender, System.EventArgs e)
        {
            ErrorProvider.SetError(DiskReSizeSpinEdit, "");
        }

        private void UpdateResizeValueAfterAdjustingDataUnit()
        {
            GaldaLor.SnapManager.LogUtility.WriteLog("UpdateResizeValueAfterAdjustingDataUnit: DiskReSizeSpinEdit.Value = " + DiskReSizeSpinEdit.Value);

            if (dSpinEditValue != (double)((decimal)DiskReSizeSpinEdit.Value))
            {
                // if the value inside the resize spin control has changed, we should calculate the new value
                // using the disk resize value and the number of bytes in the two units to keep the same size 
                // across data unit changes
                SetDiskResizeValueWithoutFiringValueChangedEvent(
                    new decimal((double)((decimal)DiskReSizeSpinEdit.Value) * GetNumberOfBytesInDataUnit(m_LastSelectedDataUnitIndex) / GetNumberOfBytesInCurrentDataUnit()));
            }
            else
            {
                // if the value inside the resize spin control has not changed, we should
                // reinitialize it with the current disk size in new new unit
                SetDiskResizeValueWithoutFiringValueChangedEvent(
                    new decimal(m_vdExpandInfo.uiDiskSize * s_NumberOfBytesInMB / (GetNumberOfBytesInCurrentDataUnit())));
            }
        }

        private void UpdateResizeSliderControl()
        {
            int usedDiskWidth, shrinkWidth, expansionWidth;
            GetPanelWidthsFromDiskResizeData(out usedDiskWidth, out shrinkWidth, out expansionWidth);

            System.EventHandler shrinkSizeChangedHandler = new System.EventHandler(this.ShrinkSizePanel_SizeChanged);
            using (var suspender = new EventHandlerSuspender(
                delegate()
                {
                    if (m_EvtHandlersInstalled)
                    {
                        ShrinkSizePanel.SizeChanged -= shrinkSizeChangedHandler;
                    }
                },
                delegate()
                {
                    if (m_EvtHandlersInstalled)
                    {
                        ShrinkSizePanel.SizeChanged += shrinkSizeChangedHandler;
                    }
                }))
            {
                // Update it multiple times
                for (int i = 0; i < 3; i++)
                {
                    ExpandSizeLayout.Width = expansionWidth;
                    ShrinkSizeLayout.Width = shrinkWidth;
                    UsedDiskSizeLayout.Width = usedDiskWidth;
                }
            }

            UpdateSliderControlToolTip();
        }

        private void UpdateSliderControlToolTip()
        {
            double totalRequiredSize = 0;

            // Store all the values in megabytes an convert data unit at the very end
            double totalDiskSize = GetMaximumTotalDiskSizeInMB();

            double nrbInMB = (m_vdExpandInfo.uiDiskSize - m_vdShrinkInfo.uiNumberOfReclaimableBytes);

            double dataUnitFactor = (double)s_NumberOfBytesInMB / (GetNumberOfBytesInCurrentDataUnit());
            totalRequiredSize = nrbInMB;

            // calculate growth or shrink amount
            double sizeInMBToChange = ((double)(decimal)(DiskReSizeSpinEdit.Value) * (GetNumberOfBytesInCurrentDataUnit()) / s_NumberOfBytesInMB -
                m_vdExpandInfo.uiDiskSize);

            double freeSpace;

            // calculate amount of free space
            freeSpace = (GetMaximumDiskExpansionSizeInMB() - sizeInMBToChange);

            #region Convert to data unit and truncate for display

            // truncate number to the displayed decimal places.
            //use totalRequiredSize * factor to convert into currently selected unit now.
            totalRequiredSize = totalRequiredSize * dataUnitFactor;
            freeSpace = freeSpace * dataUnitFactor;

            totalRequiredSize = Truncate(totalRequiredSize, DiskSizeFormatter.DecimalPlaces);
            freeSpace = Truncate(freeSpace, DiskSizeFormatter.DecimalPlaces);

            double totalFreeSpace = totalDiskSize * dataUnitFactor - (totalRequiredSize + freeSpace);

            string strDataUnit = " " + DataUnitCombo.SelectedItem;

            #endregion

            ExpandDiskFormTooltip.SetToolTip(UsedDiskSizePanel, DiskSizeFormatter.StringifyDiskSize(totalRequiredSize) + strDataUnit);
            ExpandDiskFormTooltip.SetToolTip(ShrinkSizePanel, DiskSizeFormatter.StringifyDiskSize(totalFreeSpace) + strDataUnit);
            ExpandDiskFormTooltip.SetToolTip(ExpandSizePanel, DiskSizeFormatter.StringifyDiskSize(freeSpace) + strDataUnit);
        }

        private void UpdateResizeSpinControl()
        {
            System.Decimal diskResizeValue = new System.Decimal(GetDiskResizeValueFromPanelWidthInMB() * s_NumberOfBytesInMB / GetNumberOfBytesInCurrentDataUnit());

            GaldaLor.SnapManager.LogUtility.WriteLog("UpdateResizeSpinControl: diskResizeValue = " + diskResizeValue);
            SetDiskResizeValueWithoutFiringValueChangedEvent(diskResizeValue);
        }

        // See if resize spin value is still in the acceptable range by checking against
        // some parameters which may have changed since.
        private void EnsureResizeSpinValueRange()
        {
            double newDiskSize = (double)DiskReSizeSpinEdit.Value;
            double maxDiskSize = DiskSizeFormatter.ConvertMegaBytesToDataUnit((ulong)GetMaximumTotalDiskSizeInMB(), (DiskSizeFormatter.DiskSizeUnit)(DataUnitCombo.SelectedIndex));

            GaldaLor.SnapManager.LogUtility.WriteLog("EnsureResizeSpinValueRange: maxDiskSize = " + maxDiskSize);
            if (newDiskSize > maxDiskSize)
            {
                SetDiskResizeValueWithoutFiringValueChangedEvent(new System.Decimal(maxDiskSize));
            }
        }

        private double Truncate(double number, int decimals)
        {
            // 10 raised to the power of decimals
            double pow = Math.Pow(10, decimals);

            // multiply number by pow
            // pow = 100, when number = 43.256, decimals =2
            number *= pow;

            // truncate the number
            // number = 4325, when it was 43.256
            number = Math.Truncate(number);

            // divide number by pow
            // when number = 4325, result = 43.25
            return (number / pow);
        }
        private double GetDiskResizeValueFromPanelWidthInMB()
        {
            double diskSizeFactor, expansionSizeFactor;
            GetSizingFactor(out diskSizeFactor, out expansionSizeFactor);

            double totalMaxSize = GetMaximumTotalDiskSizeInMB();
            int totalPanelWidth = GetTotalPanelWidthForSliderControl();
            double minSize = (m_vdShrinkInfo.uiNumberOfReclaimableBytes) * diskSizeFactor * totalPanelWidth / totalMaxSize;
            double newDiskSizeStretch = 0;

            // Compare the width of the shrink panel with the minimum disk size panel width,
            // which is always a constant.
            if (ShrinkSizeLayout.Width > minSize)
            {
                newDiskSizeStretch = (ShrinkSizeLayout.Width - minSize) / expansionSizeFactor;
            }
            else
            {
                newDiskSizeStretch = (ShrinkSizeLayout.Width - 1 - minSize) / diskSizeFactor;
            }

            double totalShrinkExpandInMB = 0;

            // If we're showing the minimum size of the panel (by our spec it is "1" pixel),
            // it could still be more than one in reality because of rounding issue. So just set
            // the size to its absolute minimum allowed.
            if (ShrinkSizeLayout.Width <= ShrinkSizeLayout.MinSize.Width)
            {
                totalShrinkExpandInMB = -(long)m_vdShrinkInfo.uiNumberOfReclaimableBytes;
            }
            else
            {
                totalShrinkExpandInMB = newDiskSizeStretch / totalPanelWidth * totalMaxSize;
            }

            return (m_vdExpandInfo.uiDiskSize + totalShrinkExpandInMB);
        }

        private void GetPanelWidthsFromDiskResizeData(out int usedDiskWidth,
                                        out int shrinkWidth, out int expansionWidth)
        {
            double totalMaxSize = GetMaximumTotalDiskSizeInMB();
            double totalPanelWidth = GetTotalPanelWidthForSliderControl();

            double diskSizeFactor, expansionSizeFactor;
            GetSizingFactor(out diskSizeFactor, out expansionSizeFactor);

            usedDiskWidth = (int)((m_vdExpandInfo.uiDiskSize - m_vdShrinkInfo.uiNumberOfReclaimableBytes) /
                                    totalMaxSize * totalPanelWidth * diskSizeFactor);

            double sizeIncreasePercentage = decimal.ToDouble(DiskReSizeSpinEdit.Value) * GetNumberOfBytesInCurrentDataUnit() / s_NumberOfBytesInMB - m_vdExpandInfo.uiDiskSize;

            if (sizeIncreasePercentage < 0)
            {
                shrinkWidth = (int)((m_vdShrinkInfo.uiNumberOfReclaimableBytes + sizeIncreasePercentage) * diskSizeFactor *
                                     totalPanelWidth / totalMaxSize);
            }
            else
            {
                double minSize = m_vdShrinkInfo.uiNumberOfReclaimableBytes * diskSizeFactor * totalPanelWidth / totalMaxSize;
                shrinkWidth = (int)(minSize + sizeIncreasePercentage * expansionSizeFactor * totalPanelWidth / totalMaxSize);
            }

            shrinkWidth = Math.Max(shrinkWidth, ShrinkSizeLayout.MinSize.Width);
            expansionWidth = Math.Max((int)(totalPanelWidth - usedDiskWidth - shrinkWidth), ExpandSizeLayout.MinSize.Width);
        }

        // Get the sizing factor for disk size and the expansion size. The logic tries to keep a minimum of
        // 20% of the total slider width for either category.
        // Here I yield the result as a <double> not as a <int> simply because when converting it to an int
        // I will lose precision. This is important for the calculation to achieve the smoothness. If I use
        // Int, sometimes there will be two outputs that are both corresponding to one input.
        private void GetSizingFactor(out double diskSizeFactor, out double expansionSizeFactor)
        {
            double maxDiskExpansionSize = GetMaximumDiskExpansionSizeInMB();
            double maxDiskSize = m_vdExpandInfo.uiDiskSize + maxDiskExpansionSize;
            double percentageExpansion = (maxDiskExpansionSize / maxDiskSize) * 100;
            double percentageDiskSize = (m_vdExpandInfo.uiDiskSize / maxDiskSize) * 100;

            const double minimumPixelPercentage = 20.0;

            if (percentageExpansion < minimumPixelPercentage && percentageExpansion != 0)
            {
                expansionSizeFactor = minimumPixelPercentage / percentageExpansion;
                diskSizeFactor = (100 - minimumPixelPercentage) / percentageDiskSize;
            }
            else if (percentageDiskSize < minimumPixelPercentage && percentageDiskSize != 0)
            {
                diskSizeFactor = minimumPixelPercentage / percentageDiskSize;
                expansionSizeFactor = (100 - minimumPixelPercentage) / percentageExpansion;
            }
            else
            {
                diskSizeFactor = 1;
                expansionSizeFactor = 1;
            }
        }

        private void SetDiskResizeValueWithoutFiringValueChangedEvent(decimal resizeValue)
        {
            resizeValue = new decimal(Math.Round((double)resizeValue, DiskSizeFormatter.DecimalPlaces));
            GaldaLor.SnapManager.LogUtility.WriteLog("SetDiskResizeValueWithoutFiringValueChangedEvent: resizeValue = " + resizeValue);

            System.EventHandler diskResizeChangedHandler = new System.EventHandler(this.DiskReSizeSpinEdit_EditValueChanged);
            using (var suspender = new EventHandlerSuspender(
                delegate()
                {
                    if (m_EvtHandlersInstalled)
                    {
                        DiskReSizeSpinEdit.EditValueChanged -= diskResizeChangedHandler;
                    }
                },
                delegate()
                {
                    if (m_EvtHandlersInstalled)
                    {
                        DiskReSizeSpinEdit.EditValueChanged += diskResizeChangedHandler;
                    }
                }))
            {
                double currentResizeSpinValue = Decimal.ToDouble(resizeValue);
                double maxDiskSize = Math.Round(GetMaximumDiskSizeInCurrentDataUnit(), DiskSizeFormatter.DecimalPlaces);
                GaldaLor.SnapManager.LogUtility.WriteLog("SetDiskResizeValueWithoutFiringValueChangedEvent: maxDiskSize = " + maxDiskSize);

                if (currentResizeSpinValue > maxDiskSize)
                {
                    DiskReSizeSpinEdit.Value = new System.Decimal(maxDiskSize);
                }
                else
                {
                    double minDiskSize = Math.Round(GetMinimumDiskSizeInCurrentDataUnit(), DiskSizeFormatter.DecimalPlaces);
                    GaldaLor.SnapManager.LogUtility.WriteLog("SetDiskResizeValueWithoutFiringValueChangedEvent: minDiskSize = " + minDiskSize);

                    if (currentResizeSpinValue < minDiskSize)
                    {
                        DiskReSizeSpinEdit.Value = new System.Decimal(minDiskSize);
                    }
                    else
                    {
                        DiskReSizeSpinEdit.Value = resizeValue;
                    }
                }
                DiskReSizeSpinEdit.DoValidate();
            }

            GaldaLor.SnapManager.LogUtility.WriteLog("SetDiskResizeValueWithoutFiringValueChangedEvent: DiskReSizeSpinEdit.Value = " + DiskReSizeSpinEdit.Value);
        }

        private int GetTotalPanelWidthForSliderControl()
        {
            return UsedDiskSizeLayout.Width + ShrinkSizeLayout.Width - 1 + ExpandSizeLayout.Width - 1;
        }

        // An RAII style class to suspend event handlers when reacing program states induced by user actions
        // It takes in a lambda that uninstalls the need-to-be-suspended handler and one that installs the handler
        // When an instance of this class is created, it uninstalls the handler and if the class is properly disposed
        // the handler will be re-installed.
        private sealed class EventHandlerSuspender : IDisposable
        {
            public delegate void EventHandlerUninstaller();

            public delegate void EventHandlerInstaller();

            private EventHandlerInstaller m_evtInstaller = null;

            public EventHandlerSuspender(EventHandlerUninstaller evtUninstaller,
                                         EventHandlerInstaller evtInstaller)
            {
                evtUninstaller();

                m_evtInstaller = evtInstaller;
            }

            void IDisposable.Dispose()
            {
                m_evtInstaller();
            }
        }

        private void SnapShotCheck1_CheckedChanged(object sender, EventArgs e)
        {
            ErrorProvider.SetError(SnapShotText1, "");
            if (SnapShotCheck1.Checked)
            {
                SnapShotText1.Enabled = true;
                SnapShotText1.Focus();
            }
            else
            {
                SnapShotText1.Text = "";
                SnapShotText1.Enabled = false;
            }

        }

        private void SnapShotText1_Validating(object sender, CancelEventArgs e)
        {
            string snapText = SnapShotText1.Text.ToString();
            if (SnapShotCheck1.Checked)
            {
                if (snapText.Length == 0)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("we are inside snapshottext1 validating[1]");
                    ErrorProvider.SetError(SnapShotText1, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_SNAPNAME_NOENTRY), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.Cancel = true;
                }
                else
                {
                    for (int i = 0; i < snapText.Length; i++)
                        if (snapText[i] == '/' || snapText[i] == 92 || snapText[i] == '*' || snapText[i] == ':'
                            || snapText[i] == '?' || snapText[i] == '"' || snapText[i] == '<' || snapText[i] == '>' || snapText[i] == '|')
                        {
                            //error
                            ErrorProvider.SetError(SnapShotText1, SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_SNAPNAME_ERROR), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                            e.Cancel = true;

                        }

                }
            }
        }
        private void SnapShotText1_Validated(object sender, EventArgs e)
        {
            ErrorProvider.SetError(SnapShotText1, "");
        }
    }
}
