/*
 * Drives a DBR00 vehicle terminal over a text command protocol built on DBR_Write and DBR_Read.
 * DBR_WriteData and DBR_ReadData each send one command, check that the terminal echoes it in lower
 * case, then send cDBR_ATA and expect a reply starting with cDBR_AS_. DBR_Download unlocks the
 * terminal and tells it to use a card. It then relays the card's ATR and each requested APDU
 * between the terminal and a local smart card reader, and after authentication succeeds it sends
 * the final download command.
 */
using lornerex.App;
using lornerex.App.SmartCard;
using lornerex.NorvaBex.Interface;
using lornerex.NorvaBexCore.Services.CitackyPC;
using PCSC;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;


namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public partial class bbDBRIII_Commander
    {
        /// <summary>
        /// Trieda pre komunikaciu so terminalom DBR00 (OBU MAP4)
        /// </summary>
        public partial class bbDBR00_Commander
        {
            /// <summary>
            /// Posle prikaz s dlzkou a datami, overi odpoved a potvrdi ju
            /// </summary>
            /// <param name="vehicle"></param>
            /// <param name="cmd">string: prikaz</param>
            /// <param name="data">string: data</param>
            /// <exception cref="Exception"></exception>
            private async Task DBR_WriteData(VehicleInfo vehicle, string cmd, string data)
            {
                // The frame is cmd, then the data length formatted with cDBR_LEN_FORMAT, then
                // data; for data "ABC", the length 3 is rendered by that format and placed between
                // cmd and "ABC".
                await DBR_Write(vehicle, cmd + data.Length.ToString(common.cDBR_LEN_FORMAT) + data);
                string response = await DBR_Read(vehicle, 1, 100);
                // Success is an echo of cmd in lower case, so command "WX" expects exactly "wx";
                // any other reply is thrown with cDBR00ERR in front.
                if (response != cmd.ToLowerInvariant())
                    throw new Exception(common.cDBR00ERR + response);
                await DBR_Write(vehicle, common.cDBR_ATA);
                response = await DBR_Read(vehicle, 1, 100);
                // The second exchange only has to return text beginning with cDBR_AS_; the rest of
                // that reply is ignored.
                if (!response.StartsWith(common.cDBR_AS_))
                    throw new Exception(common.cDBR00ERR + response);
            }

            /// <summary>
            /// Stiahne data z vozidla, terminal pouziva kartu v citacke
            /// </summary>
            /// <param name="vozidlo"></param>
            /// <param name="reader">string: nazov citacky</param>
            /// <param name="command">prikaz na stiahnutie</param>
            /// <exception cref="Exception"></exception>
            public async Task DBR_Download(bbDBRIIIVozidlo_ths vozidlo, string reader, DbrTypes.FinalCommand command)
            {
                // Credentials for the terminal session come from the vehicle's company record
                // together with the vehicle index.
                VehicleInfo vehicle = new VehicleInfo(vozidlo.Index, vozidlo.Firma.VehiclePIN, vozidlo.Firma.ServerUser, vozidlo.Firma.ServerPassword);
                Progress.WriteMessage(common.cMSG_DBR_UNLOCK, ConsoleColor.White);
                await DBR_Unlock(vehicle);
                await DBR_Write(vehicle, common.cDBR_CARD);

                string response = await DBR_Read(vehicle, 1, 100);
                // Any reply other than cDBR_CARD_OK ends the download; cDBR_ATA is sent first, and
                // the reply is wrapped between cERR_CARD and cERR_CARD_END.
                if (response != common.cDBR_CARD_OK)
                {
                    await DBR_Write(vehicle, common.cDBR_ATA);
                    throw new Exception(common.cERR_CARD + response + common.cERR_CARD_END);
                }

                int protocolType = vozidlo.PROTOCOL_T0_T1;
                // Value 0 selects T0; every other value, including 1 and anything unexpected,
                // selects T1.
                SCardProtocol protocol = protocolType == 0 ? SCardProtocol.T0 : SCardProtocol.T1;
                Progress.WriteMessage(common.cMSG_READER + reader + common.cMSG_READER_PROTOCOL + protocol.ToString(), ConsoleColor.White);

                // The using block releases the reader connection both on normal completion and on
                // any exception below.
                using (bbSmartCard card = new bbSmartCard(reader, protocol))
                {
                    Progress.WriteMessage(common.cMSG_CARD + reader + common.cMSG_CARD_PROTOCOL + protocol, ConsoleColor.White);
                    Progress.WriteMessage(common.cMSG_ATR, ConsoleColor.White);
                    byte[] atr = card.GetAttribute(SCardAttribute.AtrString);
                    // The card's ATR is forwarded to the terminal before the request loop starts.
                    await DBR_SendBytes(vehicle, atr);

                    APDU request = await SCR_Read(vehicle);
                    // Each request with command cREQ_APDU is passed to the card through
                    // TransmitCommand, and the card's answer is sent back; the loop stops at the
                    // first request with any other command.
                    while (request.GetCommand() == common.cREQ_APDU)
                    {
                        byte[] answer = TransmitCommand(card, vozidlo, protocolType, request);
                        await DBR_SendBytes(vehicle, answer);
                        request = await SCR_Read(vehicle);
                    }

                    // Only cREQ_END counts as a finished exchange; any other command is reported
                    // by its value.
                    if (request.GetCommand() != common.cREQ_END)
                    {
                        await DBR_Write(vehicle, common.cDBR_ATA);
                        throw new Exception(common.cERR_REQUEST + request.GetCommand());
                    }

                    Progress.WriteMessage(common.cMSG_AUTH_OK, ConsoleColor.White);
                    await DBR_Write(vehicle, common.cDBR_ATA);
                    response = await DBR_Read(vehicle, 1, 100);
                    // After the relay, the terminal must answer cDBR_AUTH_OK before the download
                    // command is sent.
                    if (response != common.cDBR_AUTH_OK)
                    {
                        await DBR_Write(vehicle, common.cDBR_ATA);
                        throw new Exception(common.cERR_AUTH + request.GetCommand());
                    }

                    Progress.WriteMessage(common.cMSG_COMMAND + command.ToString(), ConsoleColor.White);
                    // The final command goes out as raw bytes from command.GetBytes.
                    await DBR_SendBytes(vehicle, command.GetBytes());
                    response = await DBR_Read(vehicle, 1, 100);
                    Progress.WriteMessage(common.cMSG_DONE, ConsoleColor.White);
                }
            }

            /// <summary>
            /// Posle prikaz a vrati data z odpovede terminalu
            /// </summary>
            /// <param name="vehicle"></param>
            /// <param name="cmd">string: prikaz</param>
            /// <returns>string: data z odpovede</returns>
            /// <exception cref="Exception"></exception>
            private async Task<string> DBR_ReadData(VehicleInfo vehicle, string cmd)
            {
                await DBR_Write(vehicle, cmd);
                string response = await DBR_Read(vehicle, 1, 100);
                // Only the first two characters of the reply are compared, so the echo check can
                // pass only for a two-character cmd; a reply shorter than two characters makes
                // Substring throw ArgumentOutOfRangeException.
                if (response.Substring(0, 2) != cmd.ToLowerInvariant())
                    throw new Exception(common.cDBR00ERR + response);
                // For cmd "AB" and reply "abXYZ", data becomes "XYZ"; it is held and returned only
                // after the cDBR_AS_ check below passes.
                string data = response.Substring(2);
                await DBR_Write(vehicle, common.cDBR_ATA);
                response = await DBR_Read(vehicle, 1, 100);
                if (!response.StartsWith(common.cDBR_AS_))
                    throw new Exception(common.cDBR00ERR + response);
                return data;
            }

        }
    }
}
