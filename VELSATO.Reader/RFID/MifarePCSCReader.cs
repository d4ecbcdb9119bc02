using System;
using System.Collections.Generic;
using Subsembly.SmartCard;


namespace VELSATO.RFID
{
    /// <summary>
    /// Talks to the card through PC/SC reader pseudo-APDUs (class 0xFF). Every public operation
    /// needs a card that passed the type check on insertion, and most failures are kept in
    /// _ErrorState as well as being returned as an int.
    /// </summary>
    class MifarePCSCReader : BasicChipReader
    {
        /// <summary>
        /// Set only by the insert handler after the type check and cleared by the remove handler,
        /// so it is null whenever no recognised card is present.
        /// </summary>
        private CardHandle _aCard;
        private bool _ReaderStarted;
        private MifareErrors _ErrorState;
        private MifareChipReaderData _KeyData;

        #region Constructor and Desctructor
        public MifarePCSCReader()
        {
            _aCard = null;
            _ReaderStarted = false;
            _ErrorState = MifareErrors.NO_ERROR;
            _KeyData = new MifareChipReaderData();
        }

        /// <summary>
        /// indicates wheter or not a card is in the reader
        /// </summary>
        public bool CardInReader
        {
            get { return _aCard == null ? false : true; }
        }

        /// <summary>
        /// destructor closes the Connections
        /// </summary>
        ~MifarePCSCReader()
        {
            // A finalizer may run on another thread, and here it shuts down the process-wide
            // terminal manager, which affects any other user of that singleton.
            Close();
            _KeyData = null;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// starts the smartcard business
        /// nothing happens if everything is already started
        /// returns false in case of failure
        /// </summary>
        private bool StartupCardTerminalManager(string strFilterReader = "")        
        {
            bool bret = false;
            try
            {
                // Prepare the terminal registry.
                CardTerminalRegistry Registry = new CardTerminalRegistry(false);
                // Load the previously automatically updated and saved registry.
                Registry.LoadRegistry();
                // Register all applicable terminal factories, e.g. Microsoft resource manager.
                Registry.AutoRegisterPcSc();
                // An empty filter keeps every registered reader. Otherwise only readers whose
                // assigned name contains the filter text survive.
                if (strFilterReader != "")
                {
                    // Revoking is done in a second pass because removing entries while enumerating
                    // the registry would invalidate the enumeration.
                    List<CardTerminalConfig> deleteCardList = new List<CardTerminalConfig>();

                    deleteCardList.Clear();
                    foreach (CardTerminalConfig aConfig in Registry)
                    {               
                        if (!aConfig.AssignedName.Contains(strFilterReader))
                        {
                            deleteCardList.Add(aConfig);
                        }
                    }
                    foreach (CardTerminalConfig aConfig in deleteCardList)
                    {
                        Registry.Revoke(aConfig);
                    }
                    deleteCardList.Clear();
                    deleteCardList = null;
                }
                // The filtered registry is saved, so readers revoked here are also gone from the
                // registry that later loads read back.
                Registry.SaveRegistry();

                int numTerminals = CardTerminalManager.Singleton.Startup(false);
                // List available terminals.
                CardTerminalManager.Singleton.GetSlotNames();
                // Zero usable terminals counts as failure, and the manager is shut down again so
                // Open can be retried.
                if (numTerminals > 0)
                {
                    bret = true;
                }
                else
                {
                    CardTerminalManager.Singleton.Shutdown();
                }
            }
            catch
            {
                bret = false;
            }
            return bret;
        }


        /// <summary>
        /// handler for the card remvoed event
        /// </summary>
        void Singleton_CardRemovedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            // Runs on the manager's event thread, so a command in progress on another thread can
            // find the card gone mid-call.
            _aCard = null;

        }

        /// <summary>
        /// handler for the card inserted event
        /// </summary>
        void Singleton_CardInsertedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            HandleInsertedCard(aEventArgs.Slot);
        }
        
        /// <summary>
        /// the card in the readewas inserted ... handle it
        /// </summary>
        private void HandleInsertedCard(CardTerminalSlot aCardSlot)
        {
            // Expected answer-to-reset prefix. Only cards whose ATR starts with these bytes are
            // accepted, and extra trailing bytes are allowed.
            byte[] MifareAtr = new byte[] { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 
                                            0x00, 0x03, 0x06, 0x03 };

            CardActivationResult aActivationErr;
            CardHandle aCard = aCardSlot.AcquireCard(CardTypes.T0 | CardTypes.T1, out aActivationErr);
            if(aActivationErr != CardActivationResult.Success)
            {
                // A failed activation with no handle is reported as no card, whatever the specific
                // result was.
                if(aCard == null)
                {
                    _ErrorState = MifareErrors.NO_CARD;
                    return;
                }
                switch(aActivationErr)
                {
                    case CardActivationResult.NoCard:
                        {
                            _ErrorState = MifareErrors.NO_CARD;
                            return;
                        }
                    case CardActivationResult.CardMute:
                        {
                            _ErrorState = MifareErrors.DEFECTIVE_CARD;
                            return;
                        }
                    case CardActivationResult.ReaderInUse:
                        {
                             _ErrorState = MifareErrors.READER_IN_USE;
                            return;
                        }
                    default:
                        {
                             _ErrorState = MifareErrors.NO_CARD_POWER;
                            return;
                        }
                }

            }
            byte [] cardAtr  = aCard.GetATR() ;
            if(CheckAtr(cardAtr, MifareAtr))
            {
                _aCard = aCard;
                // The UID is read at once so that it is ready when the card is detected. A failed
                // read still keeps the card handle but flags READ_ERROR.
                if (ReadChipCardNumber() == 0)
                {
                    _ErrorState = MifareErrors.NO_ERROR;
                }
                else
                {
                    _ErrorState = MifareErrors.READ_ERROR;
                }
            }
            else
            {
                // Unrecognised cards are dropped, so later operations report NO_CARD rather than
                // sending commands to them.
                _aCard = null;
                _ErrorState = MifareErrors.UNKNOWN_CARD;
            }
            
        }

        #endregion

        #region Public Functions

        public override string[] GetReaders()
        {
            string[] retValue;

            try
            {
                // Prepare the terminal registry.
                CardTerminalRegistry Registry = new CardTerminalRegistry(false);
                // Load the previously automatically updated and saved registry.
                Registry.LoadRegistry();
                // Register all applicable terminal factories, e.g. Microsoft resource manager.
                Registry.AutoRegisterPcSc();

                // The size is taken from Count before enumerating, so it assumes enumeration
                // yields exactly Count entries.
                retValue = new string[Registry.Count];
                int i = 0;
                foreach (CardTerminalConfig aConfig in Registry)
                {
                    retValue[i] = aConfig.AssignedName;
                    i++;
                }
            }
            catch
            {
                // On failure callers get a one-element array holding a message instead of an empty
                // list, so the entry looks like a reader name.
                retValue = new string[1];
                retValue[0] = "No PC/SC Mifare Reader found!";
            }

            return retValue;
        }

        /// <summary>
        /// opens the port which the reader is connected to
        /// </summary>
        public override int Open(string strPortName)
        {            
            int iret = 0;
            // Calling this again while started does nothing and returns 0, so the port name passed
            // the second time is ignored.
            if (!_ReaderStarted)
            {
                // Listen for card insertion events for auto-matic session establishment.
                CardTerminalManager.Singleton.CardInsertedEvent += new CardTerminalEventHandler(Singleton_CardInsertedEvent);
                // Handlers are attached on every call where the reader is not started; a failed
                // start and Close remove them again.
                CardTerminalManager.Singleton.CardRemovedEvent += new CardTerminalEventHandler(Singleton_CardRemovedEvent);

                // The "port name" is used as a substring filter on reader names, not as a serial
                // port.
                if (!StartupCardTerminalManager(strPortName))
                {
                    CardTerminalManager.Singleton.CardInsertedEvent -= new CardTerminalEventHandler(Singleton_CardInsertedEvent);
                    CardTerminalManager.Singleton.CardRemovedEvent -= new CardTerminalEventHandler(Singleton_CardRemovedEvent);
                    iret = -1;
                }
                else
                {
                    _ReaderStarted = true;
                }
            }
            return iret;
        }

        /// <summary>
        /// closes the Smartcard business
        /// </summary>
        public override int Close()
        {
            if (CardTerminalManager.Singleton.StartedUp)
            {
                CardTerminalManager.Singleton.Shutdown();
            }
            CardTerminalManager.Singleton.CardInsertedEvent -= new CardTerminalEventHandler(Singleton_CardInsertedEvent);
            CardTerminalManager.Singleton.CardRemovedEvent -= new CardTerminalEventHandler(Singleton_CardRemovedEvent);
            _ReaderStarted = false;
            return 0;
        }

        /// <summary>
        /// reads the card number (UID) from the card,
        /// tries up to three times
        /// </summary>
        public override int ReadChipCardNumber()
        {
            int iret = 0;
            if (_aCard == null)
            {
                _ErrorState = MifareErrors.NO_CARD;
                iret = (int)_ErrorState;
            }            
            
            if(iret == 0)
            {
                // Read the card number (CSN)
                CardCommandAPDU aReadUIDcmd = new CardCommandAPDU(0xFF, 0xCA, 0x00, 0x00, 4);

                CardResponseAPDU aReadCardNumberResponse;
                // Up to three attempts are made. Success breaks out at once, and after three
                // failures the last error code is returned.
                for(int i = 0; i < 3; i++)
                {
                    try
                    {
                        aReadCardNumberResponse = _aCard.SendCommand(aReadUIDcmd);
                        // A successful status with no data bytes also counts as a failure.
                        if(!aReadCardNumberResponse.IsSuccessful || aReadCardNumberResponse.Lr == 0)
                        {
                            _CardNrId = string.Empty;
                            _ErrorState = MifareErrors.READ_ERROR;
                            iret = (int)_ErrorState;
                        }
                        else
                        {
                            byte[] cardNrByteArr = aReadCardNumberResponse.GetData();
                            // The UID is stored as upper-case hex with no separators, for example
                            // bytes 04 A1 B2 C3 give "04A1B2C3".
                            _CardNrId = BitConverter.ToString(cardNrByteArr).Replace("-", "");
                            _ErrorState = MifareErrors.NO_ERROR;
                            iret = 0;
                            break;
                        }
                    }
                    catch
                    {
                        _CardNrId = string.Empty;
                        _ErrorState = MifareErrors.READ_ERROR;
                        iret = (int)_ErrorState;
                    }
                }
            }       
            return iret;
        }

        /// <summary>
        /// Sets the authentification data for the reader to authenticate a card.
        /// </summary>
        /// <param name="ChipreaderData">Reader data holding the port name and the authentification keys.</param>
        public override int SetAuthentificationData(BasicChipReaderData ChipreaderData)
        {
            // The cast throws if the caller passes a different BasicChipReaderData subtype.
            MifareChipReaderData mifDataForSetting = (MifareChipReaderData)ChipreaderData;
            // Existing keys are replaced, not merged. The MifareKey objects themselves are shared
            // with the caller, not copied.
            _KeyData.ClearKeys();
            _KeyData.PortName  = mifDataForSetting.PortName;
            foreach (MifareKey aKey in mifDataForSetting.Keys)
            {
                _KeyData.Keys.Add(aKey);
            }

            return 0;
        }

        /// <summary>
        /// authenticates to write some information on the mifare card
        /// </summary>
        /// <param name="BlockNr">the block to authenticate to</param>
        /// <param name="KeyType">the key type (A or B)</param>
        /// <param name="KeyNumber">the keynumber</param>
        public override int AuthenticateToWrite(byte BlockNr, char KeyType, byte KeyNumber)
        {
            // The key must be loaded into the reader's key slot before the sector can be
            // authenticated with it.
            int iret = SendAuthenticationToReader(KeyType, KeyNumber);

            if(iret == 0)
            {
                iret = Authenticate(BlockNr, KeyType, KeyNumber);
            }

            return iret;
        }

        /// <summary>
        /// authenitcates to read some information from the mifare card
        /// </summary>
        /// <param name="BlockNr">the block to authenticate to</param>
        /// <param name="KeyType">the key type (A or B)</param>
        /// <param name="KeyNumber">the keynumber</param>
        public override int AuthenticateToRead(byte BlockNr, char KeyType, byte KeyNumber)
        {
            int iret = SendAuthenticationToReader(KeyType, KeyNumber);

            if(iret == 0)
            {
                iret = Authenticate(BlockNr, KeyType, KeyNumber);
            }

            return iret;
        }

        /// <summary>
        /// reads the defined amount of bytes from the defined block
        /// </summary>
        /// <param name="iBlockNr">the blocknumber</param>
        /// <param name="NrOfBytes">the number of bytes to read</param>
        /// <param name="bData">return data</param>
        /// <returns>0 if reads successful else: NO_CARD or AUTH_ERROR</returns>
        public override int Read(int iBlockNr, int NrOfBytes, byte[] bData)
        {
            int iret = 0;

            CardHandle aCard = _aCard;
            if (aCard == null)
            {
                _ErrorState = MifareErrors.NO_CARD;
                iret = (int)_ErrorState;
            }
            
            if(iret == 0)
            {
                // NrOfBytes is cast to a byte and used as Le, so values above 255 wrap around. The
                // caller's buffer must hold at least NrOfBytes bytes.
                CardCommandAPDU aReadData = new CardCommandAPDU(0xFF, 0xB0, 0x00, (byte)iBlockNr, (byte)NrOfBytes);
                CardResponseAPDU aReadDataResponse = aCard.SendCommand(aReadData);
                if(!aReadDataResponse.IsSuccessful || aReadDataResponse.Lr == 0)
                {
                    // Any read failure is reported as AUTH_ERROR, including one caused by
                    // something other than authentication.
                    _ErrorState = MifareErrors.AUTH_ERROR;
                    iret = (int)_ErrorState;
                }
                else
                {
                    byte[] ResultData = aReadDataResponse.GetData();
                    // This throws if the card returns fewer than NrOfBytes bytes.
                    Buffer.BlockCopy(ResultData, 0, bData, 0, NrOfBytes);
                }            
            }
            return iret;
        }

        /// <summary>
        /// writes the data into the specified block, don't use block 0
        /// </summary>
        /// <param name="iBlockNr">the block to write</param>
        /// <param name="NrOfBytes">the number of bytes to write</param>
        /// <param name="bData">the data to write</param>
        /// <returns>returns 0 if write was successfull</returns>    
        public override int Write(int iBlockNr, int NrOfBytes, byte[] bData)
        {
            int iret = 0;
            // a copy, so a card removed meanwhile fails the command instead of a null access
            CardHandle aCard = _aCard;
            if (aCard == null)
            {
                _ErrorState = MifareErrors.NO_CARD;
                iret = (int)_ErrorState;
            }
            
            if(iret == 0)
            {
                // The block number is cast to a byte, so only blocks 0 to 255 can be addressed.
                // NrOfBytes is passed as the byte count alongside the data.
                CardCommandAPDU aWriteData = new CardCommandAPDU(0xFF, 0xD6, 0x00, (byte)iBlockNr, bData, (byte)NrOfBytes);
                
                CardResponseAPDU aWriteDataResponse = aCard.SendCommand(aWriteData);
                if(!aWriteDataResponse.IsSuccessful)
                {
                    _ErrorState = MifareErrors.AUTH_ERROR;
                    iret = (int)_ErrorState;
                }
            }
            return iret;
        }

        #endregion

        #region private Function

        /// <summary>
        /// sends the authentification key to the mifare reader
        /// </summary>
        /// <param name="KeyType">the Key type A or B</param>
        /// <param name="KeyNumber">the Key number</param>
        private int SendAuthenticationToReader(char KeyType, byte KeyNumber)
        {        
            int iret = 0;
            if (_aCard == null)
            {
                _ErrorState = MifareErrors.NO_CARD;
                iret = (int)_ErrorState;
            }
            
            if(iret == 0)
            {
                CardCommandAPDU aLoadAuthKeyCommand;
                
                CardResponseAPDU aLoadAuthKeyResponse;
                   
                bool bKeyFound = false;

                // Every key matching both type and number is loaded in turn into the same slot,
                // and the last one loaded wins.
                foreach (MifareKey aKey in _KeyData.Keys)
                {
                    if (KeyType == aKey.KeyType && KeyNumber == aKey.KeyNumber)
                    {
                        bKeyFound = true;
                        byte[] KeyBytes = new byte[6];
                        Buffer.BlockCopy(aKey.KeyByte, 0, KeyBytes, 0, 6);
                        // The slot number in P2 is the key number. The key is copied to exactly
                        // six bytes.
                        aLoadAuthKeyCommand = new CardCommandAPDU(0xFF, 0x82, 0x00, aKey.KeyNumber, KeyBytes);

                        aLoadAuthKeyResponse = _aCard.SendCommand(aLoadAuthKeyCommand);
                        if (!aLoadAuthKeyResponse.IsSuccessful)
                        {
                            _ErrorState = MifareErrors.AUTH_ERROR;
                            iret = (int)_ErrorState;
                        }
                        if (iret != 0)
                        {
                            break;
                        }
                    }
                }
                if (!bKeyFound)
                {
                    // Returned when no key matches. _ErrorState is not set in this case.
                    iret = (int)MifareErrors.KEY_NOT_AVAILABLE;
                }
            }
            return iret;
        }


        private int Authenticate(byte BlockNr, char KeyType, byte KeyNumber)
        {
            int iret = 0;
            if (_aCard == null)
            {
                _ErrorState = MifareErrors.NO_CARD;
                iret = (int)_ErrorState;
            }
            
            if(iret == 0)
            {
                CardCommandAPDU aMifareAuthenticateCommand;
                CardResponseAPDU aMifareAuthenticateResponse;
                    
                // The authentication data block is version 0x01, MSB 0x00, block number, key type,
                // and key slot.
                byte[] AuthData = new byte[5];
                AuthData[0]= 0x01;
                AuthData[1]= 0x00;
                AuthData[2]= BlockNr;

                // Any type other than 'A' or 'a' is treated as key B.
                if (KeyType == 'A' || KeyType == 'a')
                {
                    AuthData[3] = 0x60;
                }
                else
                {
                    AuthData[3] = 0x61;
                }
                AuthData[4] = KeyNumber;
                                        
                aMifareAuthenticateCommand = new CardCommandAPDU(0xFF, 0x86, 0x00, 0x00, AuthData);
                        
                aMifareAuthenticateResponse = _aCard.SendCommand(aMifareAuthenticateCommand);
                if (!aMifareAuthenticateResponse.IsSuccessful)
                {
                    _ErrorState = MifareErrors.AUTH_ERROR;
                    iret = (int)_ErrorState;
                }
            }
            return iret;
        }

        private bool CheckAtr(byte[] bAtr, byte[] MifareAtr)
        {
            bool bret = true;

            if (bAtr.Length < MifareAtr.Length)
            {
                return false;
            }

            for (int i = 0; i < MifareAtr.Length; i++)
            {
                if (bAtr[i] != MifareAtr[i])
                {
                    bret = false;
                    break;
                }
            }
            return bret;
        }

        #endregion

    }
}
