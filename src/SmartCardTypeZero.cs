/*
 * Sealed model of a type 0 smart card holding five parsed blocks: card information, user ID,
 * prescription, data control and card data. They are set only through the five-argument
 * constructor; the parameterless one leaves all five null. ToXml appends each block's XML in a
 * fixed order and writes an empty element named after the block when one is null, so the output
 * always has five children. RIBrand and CardType return fixed values and ignore writes, while
 * DataSourceCategory, DataSource and IsSourceAble pass through to the card data block and need it
 * to be set.
 */
using System.Xml;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;
using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard
{
	/// <summary>
	/// Summary description for SmartCardTypeZero.
    /// </summary>
    public sealed class SmartCardTypeZero : SmartCardBase
    {
        #region blockLayoutOffsets
        /// <summary>
        /// Ascending values in the same order as the fields and ToXml output; the class itself does
        /// not read them.
        /// </summary>
        public enum blockLayoutOffsets : ushort
        {
            cardInformationBlock        = 0,
            userIDBlock                 = 21,
            cardPrescriptionBlock       = 141,
            cardDataControlBlock        = 163,
            cardDataBlock               = 178
        }
        #endregion

        /// <summary>
        /// None of these blocks can be replaced after construction; there are only getters.
        /// </summary>
        private CardInformationBlock    cib;
        private UserIDBlock             uidb;
        private CardPrescriptionBlock   cpb;
        private CardDataControlBlock    cdcb;

        /// <summary>
        /// Besides its own accessor, this block backs DataSourceCategory, DataSource and
        /// IsSourceAble.
        /// </summary>
        private CardDataBlock           cdb;

        /// <summary>
        /// Leaves every block null: ToXml then writes five empty elements, and the data source
        /// members throw NullReferenceException.
        /// </summary>
        public SmartCardTypeZero() :base()
        {
        }

        /// <summary>
        /// Blocks are stored as given, with no null checks; a null CDB only shows up when a data
        /// source member is used.
        /// </summary>
        public SmartCardTypeZero(CardInformationBlock CIB, UserIDBlock UIDB, CardPrescriptionBlock CPB, CardDataControlBlock CDCB , CardDataBlock CDB) : base()
        {
            this.cib = CIB;
            this.uidb = UIDB;
            this.cpb = CPB; 
            this.cdcb = CDCB;
            this.cdb = CDB;    
        }

        #region Accessors
        public CardInformationBlock CIB
        {
            get { return cib;}
        }

        public UserIDBlock UIDB
        {
            get { return uidb; }
        }

        public CardPrescriptionBlock CPB
        {
            get { return cpb; }
        }

        public CardDataControlBlock CDCB
        {
            get { return cdcb; }
        }
        #endregion

        #region CardDataBlock members

        public CardDataBlock CDB
        {
            get { return cdb; }
        }

        public override XmlNode ToXml(XmlDocument document)
        {
            // Each block's XML is appended to the node the base class builds, and that node is
            // what gets returned.
            XmlNode cardPropertiesNode = base.ToXml(document);

            if (cib != null)
            {
                cardPropertiesNode.AppendChild(cib.ToXml(document));
            }
            else
            {
                // An empty CardInformationBlock element is written instead, so readers of the XML
                // find the same five children whether or not a block was parsed.
                cardPropertiesNode.AppendChild(document.CreateElement("CardInformationBlock"));
            }

            if (uidb != null)
            {
                cardPropertiesNode.AppendChild(uidb.ToXml(document));
            }
            else
            {
                cardPropertiesNode.AppendChild(document.CreateElement("UserIDBlock"));
            }

            if (cpb != null)
            {
                cardPropertiesNode.AppendChild(cpb.ToXml(document));
            }
            else
            {
                cardPropertiesNode.AppendChild(document.CreateElement("CardPrescriptionBlock"));
            }

            if (cdcb != null)
            {
                cardPropertiesNode.AppendChild(cdcb.ToXml(document));
            }
            else
            {
                cardPropertiesNode.AppendChild(document.CreateElement("CardDataControlBlock"));
            }

            // The card data block comes last, after the control block.
            if (cdb != null)
            {
                cardPropertiesNode.AppendChild(cdb.ToXml(document));
            }
            else
            {
                cardPropertiesNode.AppendChild(document.CreateElement("CardDataBlock"));
            }

            return cardPropertiesNode;
        }
        #endregion

        #region SmartCardBlock Members

        /// <summary>
        /// Always returns the base EXPECTED_RI_BRAND; the empty setter means assignments have no
        /// effect.
        /// </summary>
        public override ushort RIBrand
        {
            get
            {
                return EXPECTED_RI_BRAND;
            }
            set{}
        }

        /// <summary>
        /// Type 0 is hard-coded to match this class, and writes are ignored.
        /// </summary>
        public override byte CardType
        {
            get
            {
                return 0;
            }
            set{}
        }

        /// <summary>
        /// Reads and writes go straight to the card data block, so they throw
        /// NullReferenceException when cdb is null.
        /// </summary>
        public override SourceCategories DataSourceCategory
        {
            get
            {
                return cdb.DataSourceCategory;
            }
            set
            {
                cdb.DataSourceCategory = value;
            }
        }

        public override DeviceDataSource DataSource
        {
            get
            {
                return cdb.DataSource;
            }
            set
            {
                cdb.DataSource = value;
            }
        }

        /// <summary>
        /// The answer comes entirely from the card data block; the card itself adds no conditions.
        /// </summary>
        public override bool IsSourceAble()
        {
            return cdb.IsSourceAble();
        }
        #endregion
    }
}
