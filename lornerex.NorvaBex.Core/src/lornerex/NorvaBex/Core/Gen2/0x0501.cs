/*
 * Reads a vehicle unit's calibration history. E0501 reads a one-byte record count and then parses
 * that many CalibrationRecord entries in sequence, each reading its seventeen fields in a fixed
 * order. The bbTreezNode attributes label each field with a name, a flag and a " = " separator.
 * GetLast then scans the parsed list for the record whose old time value is largest.
 */
using System.Collections.Generic;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Core.Data;
using System.IO;

namespace lornerex.NorvaBex.Core.Gen2
{
    class CalibrationRecord
    {
        /// <summary>
        /// 校准用途
        /// </summary>
        [bbTreezNode("CalibrationPurpose", true, " = ")]
        public CalibrationPurpose calibrationPurpose = new CalibrationPurpose();

        /// <summary>
        /// 工厂名只
        /// </summary>
        [bbTreezNode("WorkshopName", true, " = ")]
        public NameString workshopName = new NameString();

        /// <summary>
        /// 工厂地址
        /// </summary>
        [bbTreezNode("WorkshopAddress", true, " = ")]
        public AddressString workshopAddress = new AddressString();

        /// <summary>
        /// 工厂卡号码
        /// </summary>
        [bbTreezNode("WorkshopCardNumber", false, " = ")]
        public E0501_WorkshopCardNumber workshopCardNumber = new E0501_WorkshopCardNumber();

        /// <summary>
        /// 工厂卡号码失效日期，4
        /// </summary>
        [bbTreezNode("WorkshopCardExpiryDate", true, " = ")]
        public CommonDateAndTime workshopCardExpiryDate = new CommonDateAndTime();

        /// <summary>
        /// 车辆识别号，17
        /// </summary>
        [bbTreezNode("VehicleIdentificationNumber", true, " = ")]
        public CommonIdentAndDate vehicleIdentificationNumber = new CommonIdentAndDate();

        /// <summary>
        /// 车辆牌照编码，15 
        /// </summary>
        [bbTreezNode("VehicleRegistrationIdentification", false, " = ")]
        public VehicleRegistrationIdentification vehicleRegistrationIdentification = new VehicleRegistrationIdentification();

        /// <summary>
        /// w车辆特征系数
        /// </summary>
        [bbTreezNode("WVehicleCharacteristicConstant", true, " = ")]
        public E0501_WVehicleCharacteristicConstant wVehicleCharacteristicConstant = new E0501_WVehicleCharacteristicConstant();

        /// <summary>
        /// k系数车辆记录器常数
        /// </summary>
        [bbTreezNode("KConstantOfRecordingEquipment", true, " = ")]
        public E0501_KConstantOfRecordingEquipment kConstantOfRecordingEquipment = new E0501_KConstantOfRecordingEquipment();

        /// <summary>
        /// L轮胎周长
        /// </summary>
        [bbTreezNode("LTyreCircumference", true, " = ")]
        public E0501_LTyreCircumference lTyreCircumference = new E0501_LTyreCircumference();

        /// <summary>
        /// 轮胎规格
        /// </summary>
        [bbTreezNode("TyreSize", true, " = ")]
        public E0501_TyreSize tyreSize = new E0501_TyreSize();

        /// <summary>
        /// 车辆允许最高车速
        /// </summary>
        [bbTreezNode("AuthorizedSpeed", true, " = ")]
        public CommonSpeed authorizedSpeed = new CommonSpeed();

        /// <summary>
        /// 原值
        /// </summary>
        [bbTreezNode("OldOdometerValue", true, " = ")]
        public CommonInt oldOdometerValue = new CommonInt();

        /// <summary>
        /// 新值
        /// </summary>
        [bbTreezNode("NewOdometerValue", true, " = ")]
        public CommonInt newOdometerValue = new CommonInt();

        /// <summary>
        /// 原值
        /// </summary>
        [bbTreezNode("OldTimeValue", true, " = ")]
        public CommonDateAndTime oldTimeValue = new CommonDateAndTime();

        /// <summary>
        /// 新值
        /// </summary>
        [bbTreezNode("NewTimeValue", true, " = ")]
        public CommonDateAndTime newTimeValue = new CommonDateAndTime();

        /// <summary>
        /// 下次校准日期
        /// </summary>
        [bbTreezNode("NextCalibrationDate", true, " = ")]
        public CommonDateAndTime nextCalibrationDate = new CommonDateAndTime();


        /// <summary>
        /// Shows only the old time value with a leading dash, so two records with the same
        /// oldTimeValue print identically.
        /// </summary>
        public override string ToString()
        {
            return "-" + oldTimeValue;
        }


		/// <summary>
		/// This field order is the order the fields are read from the stream. Fields are read back
		/// to back with no length prefix, so reordering or skipping one shifts every later field
		/// and every following record. The lengths passed are 4 for each date, 17 for the
		/// identification number and 15 for the registration.
		/// </summary>
		public void readFromStream(Stream stream)
		{
			calibrationPurpose.readFromStream(stream);//校准用途
			workshopName.readFromStream(stream);//工厂名只
			workshopAddress.readFromStream(stream);//工厂地址
			workshopCardNumber.readFromStream(stream);//工厂卡号码
			workshopCardExpiryDate.readFromStream(stream, 4);//工厂卡号码失效日期
			vehicleIdentificationNumber.readFromStream(stream, 17);//车辆识别号
			vehicleRegistrationIdentification.readFromStream(stream, 15);//车辆牌照编码
			wVehicleCharacteristicConstant.readFromStream(stream);//w车辆特征系数
			kConstantOfRecordingEquipment.readFromStream(stream);//k系数车辆记录器常数
			lTyreCircumference.readFromStream(stream);//L轮胎周长
			tyreSize.readFromStream(stream);//轮胎规格
			authorizedSpeed.readSpeed(stream);//车辆允许最高车速
			// Both odometer values are read through readFromStream_UInt24 with a zero second
			// argument, while the dates pass an explicit length.
			oldOdometerValue.readFromStream_UInt24(stream, 0);//原值
			newOdometerValue.readFromStream_UInt24(stream, 0);//新值
			oldTimeValue.readFromStream(stream, 4);//原值
			newTimeValue.readFromStream(stream, 4);//新值
            nextCalibrationDate.readFromStream(stream, 4);//下次校准日期
		}
	}

    class E0501
    {
        /// <summary>
        /// 车辆校准记录的数目
        /// </summary>
        public byte nrOfVuCalibrationRecords = 0;

        /// <summary>
        /// 取最新VU校准记录
        /// </summary>
        public CalibrationRecord GetLast()
        {
            // Returns null when no records have been read. Otherwise it returns the record with
            // the largest oldTimeValue.時間値, whatever its position in the list.
            CalibrationRecord found = null;
            foreach (CalibrationRecord lp in vuCalibrationRecords)
            {
                // The strict less-than keeps the earlier entry on a tie. With values 5, 9, 9, the
                // first record holding 9 is returned.
                if ((found == null) || (found.oldTimeValue.時間値 < lp.oldTimeValue.時間値))
                {
                    found = lp;
                }
            }
            return found;
        }

        /// <summary>
        /// Vu校准记录数据
        /// </summary>
        [bbTreezNode("VuCalibrationRecords", false, " = ")]
        public List<CalibrationRecord> vuCalibrationRecords = new List<CalibrationRecord>();


        /// <summary>
        /// The count is a single byte, so at most 255 records are read. Records are appended
        /// without clearing the list, so a second call adds to the records already held.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            Gen2Util.readFromStream(stream , out nrOfVuCalibrationRecords);
            for (int i = 1; i <= nrOfVuCalibrationRecords; i++)
            {
                CalibrationRecord lp = new CalibrationRecord();
                lp.readFromStream(stream);
                // Records keep stream order, not time order, which is why GetLast does its own
                // scan.
                vuCalibrationRecords.Add(lp);
            }
        }
    }
}
