/*
 * Builds store item models from the XML text asset at Resources path data/store. Each child of
 * itemslist/items becomes one StoreItemModel, kept in document order and filled from that
 * element's attributes.
 */
using LitJson;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ParserUtil
{
    public List<StoreItemModel> parserStoreItems()
    {
        TextAsset xml = Resources.Load("data/store", typeof(TextAsset)) as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        // With a null resolver, external entities and DTDs are not fetched while the text is
        // loaded.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml.text);
        XmlNode root = xmlDoc.SelectSingleNode("itemslist").SelectSingleNode("items");
        XmlNodeList nodeList = root.ChildNodes;
        List<StoreItemModel> models = new List<StoreItemModel>();
        StoreItemModel model = null;
        // A non-element child such as an XML comment fails the XmlElement cast and throws.
        foreach (XmlElement xe in nodeList)
        {
            XmlAttributeCollection xc = xe.Attributes;
            model = new StoreItemModel();
            // A missing attribute makes GetNamedItem return null and throws on .Value; a
            // non-numeric id throws in int.Parse.
            model.ID = int.Parse(xc.GetNamedItem("id").Value);
            model.bigIconName = xc.GetNamedItem("bigspriteName").Value;
            model.smallIconName = xc.GetNamedItem("smallspriteName").Value;
            model.price = xc.GetNamedItem("price").Value;
            model.title = xc.GetNamedItem("title").Value;
            model.description = xc.GetNamedItem("description").Value;
            model.buttonIconName = xc.GetNamedItem("buttonspriteName").Value;
            models.Add(model);
        }
        return models;
    }
}
