<?xml version="1.0" encoding="utf-8"?>
<!-- The security zones of an IEDiag log, with their sites -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/">
    <html>
      <body>
        <h1>Zone View</h1>
        <table border="1">
          <tr><th>ID</th><th>Name</th><th>Level</th><th>Sites</th></tr>
          <xsl:for-each select="IEDiagLog/Zones/Zone">
            <tr>
              <td><xsl:value-of select="@ID"/></td>
              <td><xsl:value-of select="@Name"/></td>
              <td><xsl:value-of select="@Level"/></td>
              <td>
                <xsl:for-each select="Site">
                  <xsl:value-of select="."/><br/>
                </xsl:for-each>
              </td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
