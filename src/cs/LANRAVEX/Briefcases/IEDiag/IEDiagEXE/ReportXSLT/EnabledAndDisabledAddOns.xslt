<?xml version="1.0" encoding="utf-8"?>
<!-- The add-ons of an IEDiag log: the enabled ones, then the disabled ones -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/">
    <html>
      <body>
        <h1>All Enabled and Disabled Add-Ons</h1>
        <table border="1">
          <tr><th>Enabled</th><th>Name</th><th>Type</th><th>CLSID</th><th>File</th></tr>
          <xsl:apply-templates select="IEDiagLog/AddOns/AddOn[@Enabled = 'true']"/>
          <xsl:apply-templates select="IEDiagLog/AddOns/AddOn[not(@Enabled = 'true')]"/>
        </table>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="AddOn">
    <tr>
      <td><xsl:value-of select="@Enabled"/></td>
      <td><xsl:value-of select="@Name"/></td>
      <td><xsl:value-of select="@Type"/></td>
      <td><xsl:value-of select="@CLSID"/></td>
      <td><xsl:value-of select="@File"/></td>
    </tr>
  </xsl:template>
</xsl:stylesheet>
